/*
 * Shows a multi-draft's bought players one at a time. Set sorts BoughtPlayers in place by
 * ascending OverallRating, keeps one position tween per player, destroys the rest and then shows
 * the first player. Each time OnPlayerTweenFinished runs, the next player is shown with a delayed
 * stinger sound. After the last player, Finish opens the summary dialog for the same MultiDraft
 * and closes this one, and SkipAction destroys every tween and finishes at once.
 */
using System.Collections;
using Zenmetor.Localization;
using UnityEngine;

public class DialogMultiDraft5Acquired : UIDialog
{
    public UILabel TitleLabel;
    public PlayerItem[] PlayerItems;
    public TweenPosition[] PlayerTweens;
    public UILabel CurrentPlayerLabel;
    private PlayerData _playerData;
    private MultiDraft _md;
    /// <summary>
    /// Starts at 0 and becomes 1 when the first player is shown. It serves as the label's first
    /// number and is one more than the PlayerItems and BoughtPlayers index.
    /// </summary>
    private int _currentPlayer;
    private int _maxPlayers = 1;

    public static int SortByStartRating(PlayerData a, PlayerData b)
    {
        return a.OverallRating.CompareTo(b.OverallRating);
    }

    public void Set(MultiDraft md)
    {
        _md = md;

        if (TitleLabel != null)
        {
            TitleLabel.text = Strings.GetString("YOUR NEW PLAYER");
        }
        _maxPlayers = _md.BoughtPlayers.Count;
        _md.BoughtPlayers.Sort(SortByStartRating);

        // Tweens at index _maxPlayers and above are destroyed. With 2 players and 5 tweens,
        // indices 0 and 1 are enabled and indices 2 to 4 are removed.
        for (int i = 0; i < PlayerTweens.Length; i++)
        {
            if (i <= _maxPlayers - 1)
            {
                PlayerTweens[i].enabled = true;
            }
            else
            {
                Object.DestroyImmediate(PlayerTweens[i], false);
            }
        }
        AdvanceToNextPlayer();
    }

    private void AdvanceToNextPlayer()
    {
        _currentPlayer++;
        SetCurrentPlayerLabel();
        SetPlayerItem();
    }

    private void SetCurrentPlayerLabel()
    {
        if (CurrentPlayerLabel != null)
        {
            CurrentPlayerLabel.text = string.Format(Strings.GetString("{0} of {1}"), _currentPlayer, _maxPlayers);
        }
    }

    private void SetPlayerItem()
    {
        int index = _currentPlayer - 1;
        PlayerItems[index].Set(_md.BoughtPlayers[index].ID, EPlayerPosition.None);
    }

    private void OnPlayerTweenFinished()
    {
        // _currentPlayer already counts the player on screen, so equality means the last player's
        // tween has finished.
        if (_currentPlayer >= _maxPlayers)
        {
            Finish();
        }
        else
        {
            AdvanceToNextPlayer();
            StartCoroutine(PlayDelayedStinger(0.35f));
        }
    }

    private IEnumerator PlayDelayedStinger(float delay)
    {
        yield return new WaitForSeconds(delay);
        AppManager.Instance.GameSoundManager.PlayUIStinger();
    }

    public void SkipAction()
    {
        TweenPosition tweenPos = null;

        for (int i = 0; i < PlayerTweens.Length; i++)
        {
            tweenPos = PlayerTweens[i];

            if(tweenPos != null)
            {
                Object.DestroyImmediate(tweenPos, false);
            }
        }
        
        Finish();
    }

    private void Finish()
    {
        ShellManager.Instance.ShowDialogMultiDraftSummary(_md);
        AppManager.Instance.GameSoundManager.PlayUISlide();
        CloseImmediate();
    }
}
