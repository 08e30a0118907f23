using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// After a game: won or lost, the prize earned (or that there was none) with the icon of its
/// kind, three status lines on the user's progress, and in a prime event game the event points
/// the user has. The done action runs when the dialog closes.
/// </summary>
public class DialogPostGamePrize : UIDialog
{
    public UILabel ButtonOKLabel;
    public UILabel OverallTitleLabel;
    public UILabel PrizeTitleLabel;
    public UILabel StatusLine1Label;
    public UILabel StatusLine2Label;
    public UILabel StatusLine3Label;

    public GameObject PrizeRoot;
    public UILabel PrizeTextLabel;
    public GameObject PrizeHardCurrencyIcon;
    public GameObject PrizeSoftCurrencyIcon;
    public GameObject PrizeBonusGameIcon;
    public GameObject PrizeIceWrapIcon;
    public GameObject PrizeEnergyBarIcon;
    public GameObject PrizeFranchisePlayerCoinIcon;
    public GameObject PrizeDraftPickIcon;
    public GameObject PrizePlayerIcon;

    public GameObject PrimeEventRoot;
    public UILabel PrimeEventPointsLabel;

    /// <summary>
    /// uped is the user's prime event data in a prime event game and null otherwise. With no
    /// prize (null or empty) the prize slot is hidden.
    /// </summary>
    public void Setup(GameData activeGame, UserPrimeEventData uped, string overallTitle, string prizeTitle, RewardData rewardData,
                      string status1Str, string status2Str, string status3Str, Action onDone)
    {
        OnClose += onDone;

        ScreenUtil.SafeSetText(ButtonOKLabel, Strings.GetString("OK"));
        ScreenUtil.SafeSetText(OverallTitleLabel, overallTitle);
        ScreenUtil.SafeSetText(PrizeTitleLabel, prizeTitle);
        ScreenUtil.SafeSetText(StatusLine1Label, status1Str);
        ScreenUtil.SafeSetText(StatusLine2Label, status2Str);
        ScreenUtil.SafeSetText(StatusLine3Label, status3Str);

        bool hasPrize = !RewardData.IsNullOrEmpty(rewardData);
        ScreenUtil.SafeSetActive(PrizeRoot, hasPrize);
        if (hasPrize)
        {
            string prizeName = rewardData.GetNameFromQuantityTypeAndID();
            if (rewardData.IsPlayer)
            {
                // A player prize has no quantity text: the player the user gets is named instead.
                PlayerData player = AppManager.Instance.PlayerDataList.getByID(rewardData.FreeAgentIDToDisplayForLocalUser());
                if (player != null)
                {
                    prizeName = string.Format(Strings.GetString("{0} {1}"), player.Firstname, player.Lastname);
                }
            }
            ScreenUtil.SafeSetText(PrizeTextLabel, prizeName);
            // The ice-wrap icon stands for an audible, as in the level-up prize dialog.
            ScreenUtil.SafeSetActive(PrizeHardCurrencyIcon, rewardData.IsHardCurrency());
            ScreenUtil.SafeSetActive(PrizeSoftCurrencyIcon, rewardData.IsSoftCurrency());
            ScreenUtil.SafeSetActive(PrizeBonusGameIcon, rewardData.IsBonusGame());
            ScreenUtil.SafeSetActive(PrizeIceWrapIcon, rewardData.IsAudible());
            ScreenUtil.SafeSetActive(PrizeEnergyBarIcon, rewardData.IsEnergyBar());
            ScreenUtil.SafeSetActive(PrizeFranchisePlayerCoinIcon, rewardData.IsFranchisePlayerCoin());
            ScreenUtil.SafeSetActive(PrizeDraftPickIcon, rewardData.IsDraftPick());
            ScreenUtil.SafeSetActive(PrizePlayerIcon, rewardData.IsPlayer);
        }

        ScreenUtil.SafeSetActive(PrimeEventRoot, uped != null);
        if (uped != null)
        {
            ScreenUtil.SafeSetText(PrimeEventPointsLabel, string.Format(Strings.GetString("Prime Event Points: {0}"), uped.Score));
        }
    }

    /// <summary>
    /// Closing runs the done action given to Setup.
    /// </summary>
    public void OKButtonAction()
    {
        Close();
    }
}
