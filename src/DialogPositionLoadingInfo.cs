using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Shown on the loading screen after a game: the position where the user's starting lineup is
/// weakest, that is the starter with the lowest overall rating (the first in roster order on a
/// tie), with his name and rating.
/// </summary>
public class DialogPositionLoadingInfo : UIDialog
{
    public UILabel TitleLabel;
    public UILabel PositionLabel;
    public UILabel PlayerNameLabel;
    public UILabel RatingLabel;

    /// <summary>
    /// Fills and shows the dialog from the user's roster; with no starter to name it stays
    /// hidden.
    /// </summary>
    public void Init()
    {
        RosterData roster = AppManager.Instance.UserData.RosterData;
        ERosterPositionType weakestPosition = ERosterPositionType.Inactive;
        PlayerData weakest = null;
        for (ERosterPositionType pos = ERosterPositionType.First; pos < ERosterPositionType.Inactive; ++pos)
        {
            PlayerData player = AppManager.Instance.PlayerDataList.getByID(roster.GetID(pos));
            if (player != null && (weakest == null || player.OverallRating < weakest.OverallRating))
            {
                weakest = player;
                weakestPosition = pos;
            }
        }

        if (weakest == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("Your Weakest Position"));
        ScreenUtil.SafeSetText(PositionLabel, RosterData.GetRosterPositionAbbreviation(weakestPosition));
        ScreenUtil.SafeSetText(PlayerNameLabel, string.Format(Strings.GetString("{0} {1}"), weakest.Firstname, weakest.Lastname));
        ScreenUtil.SafeSetText(RatingLabel, string.Format(Strings.GetString("{0:0.#} Stars"), weakest.OverallRating));
    }
}
