/*
 * Builds the scrolling achievements list: an optional collect-all row first, then for each of four
 * categories a header followed by that category's achievements in ascending iSortIndex order.
 * Refresh clears the table and rebuilds it from scratch. It runs on Init and on entering the menu
 * when the user still needs collect help. Each row comes from a prefab, is filled through its own
 * Set, is added to the table, and has its events forwarded to the table's object. One help item
 * object is kept across refreshes and moved onto the current collect-all row.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatsAchievementsMenu : ShellMenu
{
    public GameObject       achievementItemPrefab;
    public GameObject       achCollectAllItemPrefab;
    public GameObject       draftPicksHeaderPrefab;

    /// <summary>
    /// Created once through ShellManager and then reused. Every Refresh hides it, and it is shown
    /// again only when the collect-all row is added with help enabled.
    /// </summary>
    private GameObject      helpItem = null;

    public UIVTable         table;

    public override void Init()
    {
        base.Init();

        // The table is set up before the first Refresh, which clears it and fills it.
        table.Init();

        Refresh();
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // since the users data gets update across scenes and resets to false, you can't just call this once unique to the scene
        // update it to be everytime we enter the menu
        if(AppManager.Instance.UserData.DoesUserNeedCollectAchievementsHelp())
        {
            Refresh();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
    }

    public override void Refresh()
    {
        // Every refresh starts from an empty table scrolled back to the top.
        table.Clear();
        table.SetScrollY(0.0f);

        // build up new lists for each category

        List<Achievement> achievements = Achievements.Items;

        List<Achievement> beginnerAchievements = new List<Achievement>();
        List<Achievement> advancedAchievements = new List<Achievement>();
        List<Achievement> expertAchievements = new List<Achievement>();
        List<Achievement> insaneAchievements = new List<Achievement>();

        if(helpItem != null)
        {
            helpItem.SetActive(false);
        }

        // Decides whether the collect-all row is added. The count is queried again inside
        // AddCollectAllButton for the row's label.
        bool bDoesUserHaveUnCollected = Achievements.HowManyDoesUserHaveUncollected() > 0;
        bool bHelpEnabled = AppManager.Instance.UserData.DoesUserNeedCollectAchievementsHelp();

        int count, i, j;
        Achievement temp;

        // sort them as needed

        for(i = 0; i < achievements.Count; i++)
        {
            // An achievement whose sortCategory is none of the four checked here goes into no list
            // and is not shown.
            Achievement ach = achievements[i];

            if(ach.sortCategory == EAchSortCategory.Beginner)
            {
                beginnerAchievements.Add(ach);
            }
            else if(ach.sortCategory == EAchSortCategory.Advanced)
            {
                advancedAchievements.Add(ach);
            }
            else if(ach.sortCategory == EAchSortCategory.Expert)
            {
                expertAchievements.Add(ach);
            }
            else if(ach.sortCategory == EAchSortCategory.Insane)
            {
                insaneAchievements.Add(ach);
            }
        }

        // add the collect all if there is uncollected rewards
        if(bDoesUserHaveUnCollected == true)
        {
            // The collect-all row is added before any header, so it always sits at the top.
            AddCollectAllButton(bHelpEnabled);
        }

        // show them sorted in order
        if(beginnerAchievements.Count > 0)
        {
            AddHeader(Zenmetor.Localization.Strings.GetString("BEGINNER"));

            count = beginnerAchievements.Count;
            // Exchange sort by ascending iSortIndex. After pass i, slot i holds the smallest
            // remaining index. For example, 3,1,2 becomes 1,3,2 at i=0, then 1,2,3 at i=1.
            for(i = 0; i < count-1; i++)
            {
                for(j = i+1; j < count; j++)
                {
                    if(beginnerAchievements[i].iSortIndex > beginnerAchievements[j].iSortIndex)
                    {
                        temp = beginnerAchievements[i];
                        beginnerAchievements[i] = beginnerAchievements[j];
                        beginnerAchievements[j] = temp;
                    }
                }
            }

            for(i = 0; i < count; i++)
            {
                AddAchievementItem(beginnerAchievements[i]);
            }
        }

        // Same header, sort and add steps as the beginner list, for the advanced list.
        if(advancedAchievements.Count > 0)
        {
            AddHeader(Zenmetor.Localization.Strings.GetString("ADVANCED"));

            count = advancedAchievements.Count;
            for(i = 0; i < count-1; i++)
            {
                for(j = i+1; j < count; j++)
                {
                    if(advancedAchievements[i].iSortIndex > advancedAchievements[j].iSortIndex)
                    {
                        temp = advancedAchievements[i];
                        advancedAchievements[i] = advancedAchievements[j];
                        advancedAchievements[j] = temp;
                    }
                }
            }

            for(i = 0; i < count; i++)
            {
                AddAchievementItem(advancedAchievements[i]);
            }
        }

        // Same steps for the expert list.
        if(expertAchievements.Count > 0)
        {
            AddHeader(Zenmetor.Localization.Strings.GetString("EXPERT"));

            count = expertAchievements.Count;
            for(i = 0; i < count-1; i++)
            {
                for(j = i+1; j < count; j++)
                {
                    if(expertAchievements[i].iSortIndex > expertAchievements[j].iSortIndex)
                    {
                        temp = expertAchievements[i];
                        expertAchievements[i] = expertAchievements[j];
                        expertAchievements[j] = temp;
                    }
                }
            }

            for(i = 0; i < count; i++)
            {
                AddAchievementItem(expertAchievements[i]);
            }
        }

        // Same steps for the insane list, which is added last.
        if(insaneAchievements.Count > 0)
        {
            AddHeader(Zenmetor.Localization.Strings.GetString("INSANE"));

            count = insaneAchievements.Count;
            for(i = 0; i < count-1; i++)
            {
                for(j = i+1; j < count; j++)
                {
                    if(insaneAchievements[i].iSortIndex > insaneAchievements[j].iSortIndex)
                    {
                        temp = insaneAchievements[i];
                        insaneAchievements[i] = insaneAchievements[j];
                        insaneAchievements[j] = temp;
                    }
                }
            }

            for(i = 0; i < count; i++)
            {
                AddAchievementItem(insaneAchievements[i]);
            }
        }

    }

    private void AddAchievementItem(Achievement ach)
    {
        GameObject go = (GameObject)Instantiate(achievementItemPrefab);
        if(go != null)
        {
            AchievementItem ai = go.GetComponent<AchievementItem>();
            // The row is filled before it is added to the table.
            ai.Set(ach);

            table.AddItem(go, null);

            // The row's events are sent to the table's object.
            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    private void AddHeader(string title)
    {
        GameObject go = (GameObject)Instantiate(draftPicksHeaderPrefab);
        if(go != null)
        {
            // The header is added to the table before its title is set.
            table.AddItem(go, null);

            DraftPicksHeader dph = go.GetComponent<DraftPicksHeader>();
            dph.Set(title);

            SetForwardEventsTarget(go, table.gameObject);
        }
    }

    private void AddCollectAllButton(bool bEnableHelp)
    {
        GameObject go = (GameObject)Instantiate(achCollectAllItemPrefab);
        if(go != null)
        {
            AchievementCollectAllItem aci = go.GetComponent<AchievementCollectAllItem>();
            // The row shows the number of uncollected rewards at the time of this refresh.
            aci.Set(Achievements.HowManyDoesUserHaveUncollected());

            if(bEnableHelp == true)
            {
                // The first time, the helper is created at the row's HelpCollectLocation. On later
                // refreshes the existing helper is moved under the new row's anchor, and its local
                // position and rotation are zeroed so it sits exactly there.
                if(helpItem == null)
                {
                    helpItem = ShellManager.Instance.SetupHelpItem(aci.HelpCollectLocation);
                }
                else
                {
                    helpItem.transform.parent = aci.HelpCollectLocation;
                    helpItem.transform.localPosition = Vector3.zero;
                    helpItem.transform.localEulerAngles = Vector3.zero;
                }

                // Activated here because Refresh hid it at the start.
                helpItem.SetActive(true);
            }

            table.AddItem(go, null);

            SetForwardEventsTarget(go, table.gameObject);
        }
    }
}
