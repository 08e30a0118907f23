/*
 * Drives the shell's footer menu. Init fills a vertical table with the footer's item objects,
 * creates four help markers through ShellManager and highlights the first background. Every frame,
 * Update copies the current user's name, win and loss totals and home uniform into the labels and
 * team logo, shows at most one help marker, and refreshes the badges. Each button handler passes
 * the tap to ShellManager and then highlights the matching entry of ActiveBackgrounds, so the
 * highlight follows the last button pressed.
 */
using System;
using UnityEngine;

using Zenmetor.Localization;

public class CommonFooter : ShellMenu {
    public UIVTable table = null;
    public GameObject tableItem_UserInfo = null;
    public GameObject tableItem_GameButton = null;
    public GameObject tableItem_CompeteButton = null;
    public GameObject tableItem_StoreButton = null;
    public GameObject tableItem_InvestmentsButton = null;
    public GameObject tableItem_TeamButton = null;
    public GameObject tableItem_StatsButton = null;
    public GameObject tableItem_SettingsButton = null;
    public GameObject tableItem_MadeByZenmetor = null;
    public GameObject tableItem_SetsButton = null;
    public GameObject tableItem_NewsButton = null;

    /// <summary>
    /// Highlights selected by index in the handlers below: 0 play, 1 team, 2 store, 3 stats, 4
    /// settings, 5 compete and seasons, 6 investments, 7 sets, 8 news. NewsPressed uses index 8, so
    /// the array needs at least nine entries.
    /// </summary>
    public GameObject[] ActiveBackgrounds = null;

    public BadgeItem SettingsBadge = null;
    public BadgeItem SetsBadge = null;
    public BadgeItem InvestmentsBadge = null;
    public BadgeItem NewsBadge = null;

    public UILabel UserNameLabel = null;
    public UILabel WinsTitleLabel = null;
    public UILabel WinsNumberLabel = null;
    public UILabel LossesTitleLabel = null;
    public UILabel LossesNumberLabel = null;
    public GameObject HelmetItem = null;
    public Transform GameButtonHelpLocation = null;
    public Transform StoreButtonHelpLocation = null;
    public Transform ChangeNameHelpLocation = null;
    public Transform StatsButtonHelpLocation = null;

    /// <summary>
    /// Help markers that Init creates at the matching HelpLocation transforms. Update turns them on
    /// and off, and checks each one for null before use.
    /// </summary>
    private GameObject helpItemGames = null;
    private GameObject helpItemStore = null;
    private GameObject helpItemChangeName = null;
    private GameObject helpItemStats = null;

    public override void Init() {
        base.Init();

        // Highlights index 0, the play button's background, before the first tap.
        SetActiveBackground(0);

        helpItemGames = ShellManager.Instance.SetupHelpItem(GameButtonHelpLocation);
        helpItemStore = ShellManager.Instance.SetupHelpItem(StoreButtonHelpLocation);
        helpItemChangeName = ShellManager.Instance.SetupHelpItem(ChangeNameHelpLocation);
        helpItemStats = ShellManager.Instance.SetupHelpItem(StatsButtonHelpLocation);

        // Items go into the table in the order they are added here. Sets comes before Investments,
        // which differs from the order of the field list.
        AddTableItem(tableItem_UserInfo, null);
        AddTableItem(tableItem_GameButton, null);
        AddTableItem(tableItem_CompeteButton, null);
        AddTableItem(tableItem_StoreButton, null);
        AddTableItem(tableItem_SetsButton, null);
        AddTableItem(tableItem_InvestmentsButton, null);
        AddTableItem(tableItem_TeamButton, null);
        AddTableItem(tableItem_StatsButton, null);
        AddTableItem(tableItem_NewsButton, null);
        AddTableItem(tableItem_SettingsButton, null);
        AddTableItem(tableItem_MadeByZenmetor, null);
        // Runs after every item is added, so the view opens at the first item added.
        table.ScrollToTop();
    }

    /// <summary>
    /// itemId is ignored, and every item is added with a null id.
    /// </summary>
    private void AddTableItem(GameObject tableItem, System.Object itemId) {
        table.AddItem(tableItem, null);
    }

    /// <summary>
    /// Runs every frame. It does nothing until AppManager has user data, so the footer keeps its
    /// previous contents while the data is absent.
    /// </summary>
    void Update() {
        if (AppManager.Instance.UserData != null) {
            UserData data = AppManager.Instance.UserData;

            if (UserNameLabel != null) {
                // A null name shows as an empty label instead of failing on ToUpper.
                if (data.Name != null) {
                    UserNameLabel.text = data.Name.ToUpper();
                }
                else {
                    UserNameLabel.text = string.Empty;
                }
            }
            if (WinsTitleLabel != null) {
                WinsTitleLabel.text = Strings.GetString("WINS");
            }
            if (WinsNumberLabel != null) {
                // Concatenating with an empty string turns the count into decimal text, so 12 wins
                // shows as "12".
                WinsNumberLabel.text = string.Empty + data.UserStatData.OverallWins;
            }
            if (LossesTitleLabel != null) {
                LossesTitleLabel.text = Strings.GetString("LOSSES");
            }
            if (LossesNumberLabel != null) {
                LossesNumberLabel.text = string.Empty + data.UserStatData.OverallLosses;
            }
            TeamLogoItem t = null;
            if (HelmetItem != null) {
                t = HelmetItem.GetComponent<TeamLogoItem>();
                if (t != null) {
                    // Redrawn every frame from the home uniform of the active uniform and from the
                    // user's name.
                    t.Set(data.ActiveUniform.HomeUniform, data.Name);
                }
            }

            // All eight checks run every frame, even though the chain below acts only on the first
            // one that holds.
            bool showHelp_BonusGame = data.DoesUserNeedBonusGameHelp();
            bool showHelp_DraftPick = data.DoesUserNeedDraftPickHelp();
            bool showhelp_FranchisePlayer = data.DoesUserNeedFranchisePlayerHelp();
            bool showHelp_ChangeName = data.DoesUserNeedChangeNameHelp();
            bool showHelp_CollectAchievemntes = data.DoesUserNeedCollectAchievementsHelp();
            bool showHelp_MatchMe = data.DoesUserNeedMatchMeHelp();
            bool showHelp_QuickBonusGame = data.DoesUserNeedQuickBonusGameHelp();
            bool showHelp_PlayoffGame = data.DoesUserNeedPlayoffGameHelp();

            // Priority order is game help (bonus, match-me, quick bonus), then store help (draft
            // pick, franchise player), then change-name help, then stats help for achievements,
            // then game help again for playoffs. Each branch turns the other markers off, so at
            // most one shows. For example, a user who needs both draft-pick and change-name help
            // sees only the store marker.
            if (showHelp_BonusGame || showHelp_MatchMe || showHelp_QuickBonusGame) {
                if (helpItemGames != null) {
                    helpItemGames.SetActive(true);
                }
                if (helpItemStore != null) {
                    helpItemStore.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(false);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(false);
                }
            }
            else if (showHelp_DraftPick || showhelp_FranchisePlayer) {
                if (helpItemStore != null) {
                    helpItemStore.SetActive(true);
                }
                if (helpItemGames != null) {
                    helpItemGames.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(false);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(false);
                }
            }
            else if (showHelp_ChangeName) {
                if (helpItemGames != null) {
                    helpItemGames.SetActive(false);
                }
                if (helpItemStore != null) {
                    helpItemStore.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(true);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(false);
                }
            }
            else if (showHelp_CollectAchievemntes) {
                if (helpItemGames != null) {
                    helpItemGames.SetActive(false);
                }
                if (helpItemStore != null) {
                    helpItemStore.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(false);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(true);
                }
            }
            else if (showHelp_PlayoffGame) {
                if (helpItemGames != null) {
                    helpItemGames.SetActive(true);
                }
                if (helpItemStore != null) {
                    helpItemStore.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(false);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(false);
                }
            }
            else {
                // No help is pending, so every marker is hidden.
                if (helpItemGames != null) {
                    helpItemGames.SetActive(false);
                }
                if (helpItemStore != null) {
                    helpItemStore.SetActive(false);
                }
                if (helpItemChangeName != null) {
                    helpItemChangeName.SetActive(false);
                }
                if (helpItemStats != null) {
                    helpItemStats.SetActive(false);
                }
            }

            // Badges refresh every frame like the labels, but only while user data exists.
            UpdateBadges();
        }
    }

    void OnNameTapped() {
        // The tap counts only if ShellManager accepts this collider's click at high priority.
        // Otherwise another click wins and the nickname dialog does not open.
        if (!ShellManager.Instance.ProposeClick(gameObject.GetComponent<Collider>(), EClickPriority.High)) {
            return;
        }
        ShellManager.Instance.ShowChangeNicknameDialog(false);
    }

    void PlayPressed() {
        // Passes the tap to ShellManager first and then moves the highlight. The index in each
        // handler must match that button's entry in ActiveBackgrounds.
        ShellManager.Instance.GamePressed(true);
        SetActiveBackground(0);
    }

    void TeamPressed() {
        ShellManager.Instance.TeamPressed();
        SetActiveBackground(1);
    }

    void CompetePressed() {
        ShellManager.Instance.CompetePressed();
        // Shares index 5 with SeasonsPressed, so both buttons light the same background.
        SetActiveBackground(5);
    }

    void StorePressed() {
        ShellManager.Instance.StorePressed();
        SetActiveBackground(2);

        // Besides opening the store, this requests the store_launch content placement and loads
        // the "Store Close" placement ad.
        Zenmetor.PlayHavenInterface.ContentRequest("store_launch");

		AAds_Wrapper.Instance.LoadPlacementAd("Store Close");
    }

    void StatsPressed() {
        ShellManager.Instance.StatsPressed();
        SetActiveBackground(3);
    }

    void SettingsPressed() {
        ShellManager.Instance.SettingsPressed();
        SetActiveBackground(4);
    }

    public void SeasonsPressed() {
        ShellManager.Instance.SeasonsPressed();
        SetActiveBackground(5);
    }

    public void InvestmentsPressed() {
        ShellManager.Instance.InvestmentsPressed();
        SetActiveBackground(6);
    }

    public void SetsPressed() {
        // The sets button opens the trade screen through TradePressed.
        ShellManager.Instance.TradePressed();
        SetActiveBackground(7);
    }

    public void NewsPressed() {
        ShellManager.Instance.NewsPressed();
        SetActiveBackground(8);
    }

    public void SetActiveBackground(int index) {
        // Hides every highlight before showing one, so at most one is visible afterward. An index
        // outside the array throws, and a null entry at that index leaves every highlight hidden.
        foreach (GameObject o in ActiveBackgrounds) {
            o.SetActive(false);
        }
        if (ActiveBackgrounds[index] != null) {
            ActiveBackgrounds[index].SetActive(true);
        }
    }

    private void UpdateBadges() {
        int settingsBadgeCount = 0;
        // The settings badge shows the wrapper's notification count, which is 0 when there are
        // none.
        settingsBadgeCount += ACS_Wrapper.Instance.NotificationCount;
        if (SettingsBadge != null) {
            SettingsBadge.Set(settingsBadgeCount);
        }

        if (SetsBadge != null) {
            SetsBadge.Set("New");     //always new (for now)
        }

		if (InvestmentsBadge != null) {
			InvestmentsBadge.Set("New");     //always new (for now)
		}

        // The news badge shows the number of items, so 3 items gives 3. If the news data or its
        // items are missing, the badge keeps its previous value.
        if(NewsBadge != null && AppManager.Instance.NewsData != null && AppManager.Instance.NewsData.Items != null) {
            NewsBadge.Set(AppManager.Instance.NewsData.Items.Length);
        }
    }
}
