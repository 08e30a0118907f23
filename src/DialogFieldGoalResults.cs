using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The result of a simulated field goal: good, or missed wide left, wide right or short, with
/// its distance, the kicker's rating notes when the play asked for them, and what the end of the
/// period brings. The dismiss action runs when the dialog closes.
/// </summary>
public class DialogFieldGoalResults : UIDialog
{
    public GameObject GoodRoot;
    public GameObject NoGoodRoot;
    public UILabel DistanceLabel;
    public UILabel ResultLabel;
    public GameObject RatingNotesRoot;
    public UILabel RatingNote1Label;
    public UILabel RatingNote2Label;
    public EndOfPeriodInfoItem EndOfPeriodInfoItem;

    public void Init(GameData activeGame, FieldGoalInfo fgInfo, Action dismissCallback)
    {
        OnClose += dismissCallback;

        ScreenUtil.SafeSetActive(GoodRoot, fgInfo.bGood);
        ScreenUtil.SafeSetActive(NoGoodRoot, !fgInfo.bGood);
        ScreenUtil.SafeSetText(DistanceLabel, string.Format(Strings.GetString("{0} yard Field Goal"), fgInfo.iFieldGoalDistance).ToUpper());

        string result;
        if (fgInfo.bGood)
        {
            result = Strings.GetString("It's Good!");
        }
        else if (fgInfo.bWideLeft)
        {
            result = Strings.GetString("No Good. Wide Left");
        }
        else if (fgInfo.bWideRight)
        {
            result = Strings.GetString("No Good. Wide Right");
        }
        else if (fgInfo.bShort)
        {
            result = Strings.GetString("No Good. Short");
        }
        else
        {
            result = Strings.GetString("No Good");
        }
        ScreenUtil.SafeSetText(ResultLabel, result.ToUpper());

        ScreenUtil.SafeSetActive(RatingNotesRoot, fgInfo.bShowRatingNotes);
        if (fgInfo.bShowRatingNotes)
        {
            ScreenUtil.SafeSetText(RatingNote1Label, fgInfo.strRatingNote1);
            ScreenUtil.SafeSetText(RatingNote2Label, fgInfo.strRatingNote2);
        }

        if (EndOfPeriodInfoItem != null)
        {
            EndOfPeriodInfoItem.Set(fgInfo.endOfPeriodInfo);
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
