using UnityEngine;

/// <summary>
/// The banner after a play: what happened, up to two players who made it (position and name),
/// the end of quarter note and the rating notes the play left, over the special background when
/// the caller asks for it. The HUD dismisses the banner once it has come in.
/// </summary>
public class DialogPostPlay : UIDialog
{
    public UILabel DescriptionLabel;
    public UILabel Player1Label;
    public UILabel Player2Label;
    public UILabel EndOfQuarterLabel;
    public UILabel RatingNoteLabel;
    public UILabel RatingUpgradeNoteLabel;
    public GameObject SpecialBG;
    public GameObject NormalBG;

    public void Init(OffensivePlay offensivePlay, bool bUserSpecialBG)
    {
        ScreenUtil.SafeSetActive(SpecialBG, bUserSpecialBG);
        ScreenUtil.SafeSetActive(NormalBG, !bUserSpecialBG);

        ScreenUtil.SafeSetText(DescriptionLabel, offensivePlay.plabelPostPlayDescription);
        SetPlayer(Player1Label, offensivePlay.strPlayerID1ForPostPlayDisplay, offensivePlay.playerPos1ForPostPlayDisplay);
        SetPlayer(Player2Label, offensivePlay.strPlayerID2ForPostPlayDisplay, offensivePlay.playerPos2ForPostPlayDisplay);
        ScreenUtil.SafeSetText(EndOfQuarterLabel, offensivePlay.plabelPostPlayEndOfQuarter);
        ScreenUtil.SafeSetText(RatingNoteLabel, offensivePlay.plabelPostPlayRatingNote);
        ScreenUtil.SafeSetText(RatingUpgradeNoteLabel, offensivePlay.plabelPostPlayRatingUpgradeNote);
    }

    /// <summary>
    /// A player line is hidden when the play names no player for it.
    /// </summary>
    private static void SetPlayer(UILabel label, string playerID, EPlayerPosition position)
    {
        if (label == null)
        {
            return;
        }
        PlayerData player = string.IsNullOrEmpty(playerID) ? null : AppManager.Instance.PlayerDataList.getByID(playerID);
        label.gameObject.SetActive(player != null);
        if (player != null)
        {
            label.text = string.Format(Zenmetor.Localization.Strings.GetString("{0} {1}"), PlayerPositions.Abbr(position), player.Lastname);
        }
    }
}
