using System;
using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// The matchup before kickoff: both teams, the user's first, each with its helmet and its star
/// player (name, position, rating), and a mark on a star who is one of the team's franchise
/// players. The done action runs when the dialog closes.
/// </summary>
public class DialogMatchUp : UIDialog
{
    /// <summary>
    /// An opaque backdrop that the HUD turns on when nothing should show behind the dialog.
    /// </summary>
    public GameObject OpaqueBG;
    public UILabel VsLabel;
    public UILabel Team1NameLabel;
    public UILabel Team2NameLabel;
    public TeamLogoItem Team1Logo;
    public TeamLogoItem Team2Logo;
    public UILabel Team1StarNameLabel;
    public UILabel Team2StarNameLabel;
    public UILabel Team1StarInfoLabel;
    public UILabel Team2StarInfoLabel;
    public GameObject Team1FranchisePlayerMark;
    public GameObject Team2FranchisePlayerMark;

    public void Setup(TeamData team1, TeamData team2,
                      string teamName1, PlayerData starPlayer1, UniformData uniform1, bool bFranchisePlayer1,
                      string teamName2, PlayerData starPlayer2, UniformData uniform2, bool bFranchisePlayer2,
                      Action onDone)
    {
        OnClose += onDone;

        ScreenUtil.SafeSetText(VsLabel, Strings.GetString("VS."));
        SetTeam(teamName1, starPlayer1, uniform1, bFranchisePlayer1, Team1NameLabel, Team1Logo, Team1StarNameLabel, Team1StarInfoLabel, Team1FranchisePlayerMark);
        SetTeam(teamName2, starPlayer2, uniform2, bFranchisePlayer2, Team2NameLabel, Team2Logo, Team2StarNameLabel, Team2StarInfoLabel, Team2FranchisePlayerMark);
    }

    private static void SetTeam(string teamName, PlayerData star, UniformData uniform, bool bFranchisePlayer,
                                UILabel nameLabel, TeamLogoItem logo, UILabel starNameLabel, UILabel starInfoLabel, GameObject franchiseMark)
    {
        ScreenUtil.SafeSetText(nameLabel, teamName);
        if (logo != null)
        {
            logo.Set(uniform, teamName);
        }
        if (star == null)
        {
            ScreenUtil.SafeSetText(starNameLabel, string.Empty);
            ScreenUtil.SafeSetText(starInfoLabel, string.Empty);
            ScreenUtil.SafeSetActive(franchiseMark, false);
            return;
        }
        ScreenUtil.SafeSetText(starNameLabel, string.Format(Strings.GetString("{0} {1}"), star.Firstname, star.Lastname));
        ScreenUtil.SafeSetText(starInfoLabel, string.Format(Strings.GetString("{0}  {1:0.#} Stars"), PlayerPositions.Abbr(star.PlayerPosition), star.OverallRating));
        ScreenUtil.SafeSetActive(franchiseMark, bFranchisePlayer);
    }

    /// <summary>
    /// Closing runs the done action given to Setup.
    /// </summary>
    public void OKAction()
    {
        Close();
    }
}
