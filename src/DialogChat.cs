using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The chat with the opponent of the game in progress, titled with the opponent's team name and
/// helmet. The game server here keeps no chat messages (it only counts unread ones), so the
/// dialog has none to list. Its close button closes it; the HUD runs its dismiss action then.
/// </summary>
public class DialogChat : UIDialog
{
    public UILabel TitleLabel;
    public TeamLogoItem OpponentLogo;

    public void Initialize(GameData activeGame)
    {
        TeamData opponent = activeGame.OpponentTeam();
        ScreenUtil.SafeSetText(TitleLabel, string.Format(Strings.GetString("Chat with {0}"), opponent.Name));
        if (OpponentLogo != null)
        {
            OpponentLogo.Set(opponent.Uniform, opponent.Name);
        }
    }

    public void CloseAction()
    {
        Close();
    }
}
