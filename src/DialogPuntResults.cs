using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The result of a simulated punt: its distance, how it ended (touchback, fair catch, downed, out
/// of bounds or returned) and the yard line the ball ends on, the rating notes when the play asked
/// for them, and what the end of the period brings. The dismiss action runs when the dialog
/// closes.
/// </summary>
public class DialogPuntResults : UIDialog
{
    public UILabel PuntInfo1Label;
    public UILabel PuntInfo2Label;
    public GameObject RatingNotesRoot;
    public UILabel RatingNote1Label;
    public UILabel RatingNote2Label;
    public EndOfPeriodInfoItem EndOfPeriodInfoItem;

    public void Init(GameData activeGame, PuntAndReturnInfo puntInfo, Action dismissCallback)
    {
        OnClose += dismissCallback;

        ScreenUtil.SafeSetText(PuntInfo1Label, string.Format(Strings.GetString("Punt of {0} yards"), Mathf.FloorToInt(puntInfo.fPuntDistance)).ToUpper());

        // Yard lines past midfield are shown from the other goal, as on the kickoff results.
        int yardLine = puntInfo.iEndOfPlayYardLine;
        if (yardLine > 50)
        {
            yardLine = 100 - yardLine;
        }
        string result;
        if (puntInfo.bTouchback)
        {
            result = Strings.GetString("Touchback");
        }
        else if (puntInfo.bFairCatch)
        {
            result = string.Format(Strings.GetString("Fair catch at the {0} yard line"), yardLine);
        }
        else if (puntInfo.bDowned)
        {
            result = string.Format(Strings.GetString("Downed at the {0} yard line"), yardLine);
        }
        else if (puntInfo.bOutOfBounds)
        {
            result = string.Format(Strings.GetString("Out of bounds at the {0} yard line"), yardLine);
        }
        else
        {
            result = string.Format(Strings.GetString("Returned to the {0} yard line"), yardLine);
        }
        ScreenUtil.SafeSetText(PuntInfo2Label, result.ToUpper());

        ScreenUtil.SafeSetActive(RatingNotesRoot, puntInfo.bShowRatingNotes);
        if (puntInfo.bShowRatingNotes)
        {
            ScreenUtil.SafeSetText(RatingNote1Label, puntInfo.strRatingNote1);
            ScreenUtil.SafeSetText(RatingNote2Label, puntInfo.strRatingNote2);
        }

        if (EndOfPeriodInfoItem != null)
        {
            EndOfPeriodInfoItem.Set(puntInfo.endOfPeriodInfo);
        }
    }

    /// <summary>
    /// Closing runs the dismiss action given to Init.
    /// </summary>
    public void OKAction()
    {
        Close();
    }
}
