using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Closes the user's turn with the state of the game (the same lines as the start of turn, or
/// "waiting for" the other player when it is not the user's turn next), the cash earned this turn
/// and the achievements earned. The dismiss action runs when the dialog closes.
/// </summary>
public class DialogEndOfTurn : UIDialog
{
    public UILabel Text1Label;
    public UILabel Text2Label;
    public UILabel Text3Label;
    public UILabel Text4Label;
    public UILabel TextExtraLabel;
    public UILabel TextExtra2Label;

    public GameObject SoftCurrencyEarnedRoot;
    public UILabel SoftCurrencyEarnedLabel;
    public GameObject AchievementsRoot;
    public UILabel AchievementsLabel;

    /// <summary>
    /// The cash line shows only when softCurrencyEarned is positive. With one achievement its
    /// name (achievementEarned) is shown, with more their count.
    /// </summary>
    public void Init(GameData activeGame, Action onDismiss, int softCurrencyEarned, string achievementEarned, int achievementsCount,
                     string text1, string text2, string text3, string text4, string textExtra, string textExtra2,
                     Color32 colorText1, Color32 colorText2, Color32 colorText3, Color32 colorText4,
                     Color32 colorTextExtra, Color32 colorTextExtra2)
    {
        OnClose += onDismiss;

        SetLine(Text1Label, text1, colorText1);
        SetLine(Text2Label, text2, colorText2);
        SetLine(Text3Label, text3, colorText3);
        SetLine(Text4Label, text4, colorText4);
        SetLine(TextExtraLabel, textExtra, colorTextExtra);
        SetLine(TextExtra2Label, textExtra2, colorTextExtra2);

        ScreenUtil.SafeSetActive(SoftCurrencyEarnedRoot, softCurrencyEarned > 0);
        ScreenUtil.SafeSetText(SoftCurrencyEarnedLabel, string.Format(Strings.GetString("+{0} Cash"), softCurrencyEarned));

        ScreenUtil.SafeSetActive(AchievementsRoot, achievementsCount > 0);
        if (achievementsCount == 1)
        {
            ScreenUtil.SafeSetText(AchievementsLabel, string.Format(Strings.GetString("Achievement Earned: {0}"), achievementEarned));
        }
        else if (achievementsCount > 1)
        {
            ScreenUtil.SafeSetText(AchievementsLabel, string.Format(Strings.GetString("{0} Achievements Earned!"), achievementsCount));
        }
    }

    private static void SetLine(UILabel label, string text, Color32 color)
    {
        if (label != null)
        {
            label.text = text;
            label.color = color;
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
