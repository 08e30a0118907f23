/*
 * Builds the team statistics screen as one table of five sections, first downs, plays, yards,
 * special teams and others, each made of a header row with For and Against column titles, one row
 * per statistic, and a spacer. Refresh rebuilds the whole table from the current user data and
 * runs each time the menu is entered. The three Add helpers instantiate the row, header and spacer
 * prefabs, fill them and append them in call order, which fixes the on-screen order.
 */
using System.Text;

using UnityEngine;
using Zenmetor.Localization;

public class StatsTeamMenu : ShellMenu
{
    public UIVTable table;
    public GameObject statsTeamRowItem;
    public GameObject statsTeamRowHeaderItem;
    public GameObject statsSpacerItem;

    /// <summary>
    /// No setup is needed here; all content is built by Refresh.
    /// </summary>
    public override void Init()
    {
    }

    public override void OnEnter()
    {
        Refresh();
    }

    public override void OnExit()
    {
    }

    public override void Refresh()
    {
        // Clearing first keeps repeated entries from appending duplicate sections.
        table.Clear();

        AddHeaderItem( Strings.GetString( "FIRST DOWNS" ), Strings.GetString( "FOR" ), Strings.GetString( "AGAINST" ) );
        Stats stats = AppManager.Instance.UserData.ForTeamStats;
        // With no stats, each section still gets its header and spacer but no data rows.
        if (stats != null)
        {
            string col1Value;
            string col2Value;
            string statName;
            int i, iLen;
            // The For array drives the loop and the Against array is read at the same index, so
            // each Against array must be at least as long as its For array and position i in both
            // must describe the same statistic; the row label comes from the For entry.
            iLen = FootballStatFormat.aStatsFirstDownsTeamFor.Length;
            for( i = 0; i < iLen; i++ )
            {
                statName = FootballStatFormat.GetStatNameForTeamForAndAgainst( FootballStatFormat.aStatsFirstDownsTeamFor[i] );
                col1Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsFirstDownsTeamFor[i], stats );
                col2Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsFirstDownsTeamAgainst[i], stats );
                AddRowItem( statName, col1Value, col2Value );
            }
        }

        AddSpacerRowItem();

        AddHeaderItem( Strings.GetString( "PLAYS" ), Strings.GetString( "FOR" ), Strings.GetString( "AGAINST" ) );
        if (stats != null)
        {
            string col1Value;
            string col2Value;
            string statName;
            int i, iLen;
            // Same index pairing rule as the first-downs section.
            iLen = FootballStatFormat.aStatsPlaysTeamFor.Length;
            for( i = 0; i < iLen; i++ )
            {
                statName = FootballStatFormat.GetStatNameForTeamForAndAgainst( FootballStatFormat.aStatsPlaysTeamFor[i] );
                col1Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsPlaysTeamFor[i], stats );
                col2Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsPlaysTeamAgainst[i], stats );
                AddRowItem( statName, col1Value, col2Value );
            }
        }

        AddSpacerRowItem();

        AddHeaderItem( Strings.GetString( "YARDS" ), Strings.GetString( "FOR" ), Strings.GetString( "AGAINST" ) );
        if (stats != null)
        {
            string col1Value;
            string col2Value;
            string statName;
            int i, iLen;
            // Same index pairing rule as the first-downs section.
            iLen = FootballStatFormat.aStatsYardsTeamFor.Length;
            for( i = 0; i < iLen; i++ )
            {
                statName = FootballStatFormat.GetStatNameForTeamForAndAgainst( FootballStatFormat.aStatsYardsTeamFor[i] );
                col1Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsYardsTeamFor[i], stats );
                col2Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsYardsTeamAgainst[i], stats );
                AddRowItem( statName, col1Value, col2Value );
            }
        }

        AddSpacerRowItem();

        AddHeaderItem( Strings.GetString( "SPECIAL TEAMS" ), Strings.GetString( "FOR" ), Strings.GetString( "AGAINST" ) );
        if (stats != null)
        {
            string col1Value;
            string col2Value;
            string statName;
            int i, iLen;
            // Same index pairing rule as the first-downs section.
            iLen = FootballStatFormat.aStatsSpecialTeamsFor.Length;
            for( i = 0; i < iLen; i++ )
            {
                statName = FootballStatFormat.GetStatNameForTeamForAndAgainst( FootballStatFormat.aStatsSpecialTeamsFor[i] );
                col1Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsSpecialTeamsFor[i], stats );
                col2Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsSpecialTeamsAgainst[i], stats );
                AddRowItem( statName, col1Value, col2Value );
            }
        }

        AddSpacerRowItem();

        AddHeaderItem( Strings.GetString( "OTHERS" ), Strings.GetString( "FOR" ), Strings.GetString( "AGAINST" ) );
        if (stats != null)
        {
            string col1Value;
            string col2Value;
            string statName;
            int i, iLen;
            // Same index pairing rule as the first-downs section.
            iLen = FootballStatFormat.aStatsUserMiscTeamsFor.Length;
            for( i = 0; i < iLen; i++ )
            {
                statName = FootballStatFormat.GetStatNameForTeamForAndAgainst( FootballStatFormat.aStatsUserMiscTeamsFor[i] );
                col1Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsUserMiscTeamsFor[i], stats );
                col2Value = FootballStatFormat.GetFormattedTeamStat( FootballStatFormat.aStatsUserMiscTeamsAgainst[i], stats );
                AddRowItem( statName, col1Value, col2Value );
            }
        }
        // A trailing spacer also follows the last section.
        AddSpacerRowItem();
    }

    /// <summary>
    /// The row prefab must carry a StatsTeamRowItem component, since Set is called on whatever
    /// GetComponent returns; the null second argument is passed to AddItem as is.
    /// </summary>
    private void AddRowItem( string text, string col1, string col2 )
    {
        GameObject currentRow = (GameObject)Instantiate( statsTeamRowItem );
        if( currentRow != null )
        {
            StatsTeamRowItem rowItem = currentRow.GetComponent<StatsTeamRowItem>();
            rowItem.Set( text, col1, col2 );
            table.AddItem( currentRow, null );
        }
    }

    /// <summary>
    /// Same as AddRowItem, but with the header prefab and its StatsTeamRowHeader component.
    /// </summary>
    private void AddHeaderItem( string text, string col1, string col2 )
    {
        GameObject currentRow = (GameObject)Instantiate( statsTeamRowHeaderItem );
        if( currentRow != null )
        {
            StatsTeamRowHeader rowItem = currentRow.GetComponent<StatsTeamRowHeader>();
            rowItem.Set( text, col1, col2 );
            table.AddItem( currentRow, null );
        }
    }

    /// <summary>
    /// Spacer rows are appended unchanged, with no component to fill.
    /// </summary>
    private void AddSpacerRowItem()
    {
        GameObject currentRow = (GameObject)Instantiate( statsSpacerItem );
        if( currentRow != null )
        {
            table.AddItem( currentRow, null );
        }
    }
}
