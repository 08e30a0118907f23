/*
 * Fills one tournament row's four labels from the user's bracket tournament data and the
 * configured tournament, then hands the button press to the action given to Set. Set must run
 * before a press, because ButtonAction only calls the action Set stored.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Row of the user's single player tournament, filled from the user's own tournament data: the
/// tournament's name, the current round's opponent and what the button does next (play the round,
/// collect the prize, or look at the tournaments). The press goes to the action given, if any.
/// </summary>
public class GameSinglePlayerTournamentItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel OpponentLabel;
    public UILabel StatusLabel;
    public UILabel ActionLabel;

    private Action _action;

    public void Set(Action action)
    {
        _action = action;

        BracketTournamentData data = AppManager.Instance.UserData.BracketTournamentData;
        BracketTournament tournament = null;
        // The configured tournament is looked up only when tournament data and its ID both exist.
        // Otherwise the title falls back to the localized generic "TOURNAMENT" text.
        if (data != null && data.BracketTournamentId != null)
        {
            tournament = AppManager.Instance.Configuration.BracketTournaments.GetByID(data.BracketTournamentId);
        }
        ScreenUtil.SafeSetText(TitleLabel, tournament != null ? tournament.Name : Strings.GetString("TOURNAMENT"));

        EBracketTournamentStatus status = BracketTournamentStatus.GetBracketTournamentStatus();
        BracketTournamentRoundData round = null;
        // A round is read only for the two playable statuses. Every other status leaves the
        // opponent label empty.
        if (status == EBracketTournamentStatus.NeedGameCreated || status == EBracketTournamentStatus.GameInProgress)
        {
            round = data.GetRoundDataFromIndex(data.RoundIndex);
        }
        ScreenUtil.SafeSetText(OpponentLabel, round != null ? round.OpponentName : string.Empty);

        switch (status)
        {
            case EBracketTournamentStatus.NeedGameCreated:
                ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Your Next Round Is Ready"));
                ScreenUtil.SafeSetText(ActionLabel, Strings.GetString("Play"));
                break;
            case EBracketTournamentStatus.GameInProgress:
                ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Round In Progress"));
                ScreenUtil.SafeSetText(ActionLabel, Strings.GetString("Play"));
                break;
            case EBracketTournamentStatus.ReadyToCollectReward:
                ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("You Won The Tournament!"));
                ScreenUtil.SafeSetText(ActionLabel, Strings.GetString("Collect"));
                break;
            // Any status not matched above, such as having no active tournament, gets the join
            // prompt and an "Info" button.
            default:
                ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Join A Tournament"));
                ScreenUtil.SafeSetText(ActionLabel, Strings.GetString("Info"));
                break;
        }
    }

    public void ButtonAction()
    {
        // A press before Set, or after Set with a null action, does nothing.
        if (_action != null)
        {
            _action();
        }
    }
}
