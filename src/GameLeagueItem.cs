using UnityEngine;
using Zenmetor.Localization;

/// <summary>
/// Games list row of a league: either the row that leads to all leagues, or one league the user
/// plays in, with its name and a chat mark while the league has unread messages. Its button leads
/// to the shell's leagues screen, or to the league's info dialog.
/// </summary>
public class GameLeagueItem : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel StatusLabel;
    public GameObject[] ChatMessageIndicators;

    private string _leagueId;

    void OnEnable()
    {
        RefreshChatIndicators();
    }

    /// <summary>
    /// leagueId names the league shown; with bViewAll the row leads to all leagues instead and
    /// leagueId is not used.
    /// </summary>
    public void Set(string leagueId, bool bViewAll)
    {
        _leagueId = bViewAll ? null : leagueId;
        if (bViewAll)
        {
            ScreenUtil.SafeSetText(TitleLabel, Strings.GetString("LEAGUES"));
            ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("View All Leagues"));
        }
        else
        {
            LeagueData league = GetLeague();
            LeagueConfig config = league != null ? AppManager.Instance.Configuration.LeagueConfigs.GetByID(league.LeagueTypeId) : null;
            ScreenUtil.SafeSetText(TitleLabel, config != null ? Strings.GetString(config.Name).ToUpper() : Strings.GetString("LEAGUE"));
            ScreenUtil.SafeSetText(StatusLabel, Strings.GetString("Your League Game"));
        }
        RefreshChatIndicators();
    }

    /// <summary>
    /// Shows the chat marks while the league shown has unread messages; the all-leagues row has none.
    /// </summary>
    public void RefreshChatIndicators()
    {
        LeagueData league = GetLeague();
        bool unread = league != null && league.UnreadMessageCount > 0;
        if (ChatMessageIndicators != null)
        {
            foreach (GameObject indicator in ChatMessageIndicators)
            {
                ScreenUtil.SafeSetActive(indicator, unread);
            }
        }
    }

    public void ButtonAction()
    {
        LeagueData league = GetLeague();
        if (league == null)
        {
            ShellManager.Instance.CompeteLeaguesPressed();
        }
        else
        {
            ShellManager.Instance.ShowLeagueInfoDialog(league);
        }
    }

    private LeagueData GetLeague()
    {
        if (_leagueId == null || AppManager.Instance == null || AppManager.Instance.UserData == null || AppManager.Instance.UserData.LeagueList == null)
        {
            return null;
        }
        return AppManager.Instance.UserData.LeagueList.Get(_leagueId);
    }
}
