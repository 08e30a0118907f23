/*
 * Holds a fixed table of achievements and raises the user's stored tier for each one (None,
 * Bronze, Silver or Gold) from stat counts. Both update methods walk Items and ask
 * GetUpdatedLevelForUserAchievement which tier the current numbers earn. They write that tier to
 * UserAchievementData only when it is above the stored unlocked level, so neither method lowers a
 * level. The end-of-inning pass looks only at entries flagged bCheckAfterEveryInning, adds the
 * game in progress to the career totals, and saves the achievement data if anything rose; the
 * end-of-game pass checks every entry against stored totals and saves nothing itself.
 * HowManyDoesUserHaveUncollected compares the unlocked and collected levels of each entry.
 */
using System.Collections.Generic;

public class Achievements 
{	
	/// <summary>
	/// Each entry's ID keys the saved unlocked and collected levels. Several entries share a stat
	/// type with higher thresholds, so one counter feeds Beginner, Advanced, Expert and Insane
	/// tiers.
	/// </summary>
	public static List<Achievement> Items = new List<Achievement>()
	{
		new Achievement(0, "Wins", EAchievements.TotalUserWins, 5, 10, 25, false, EAchSortCategory.Beginner, 0),
		new Achievement(1, "Games Played", EAchievements.TotalUserTeamGamesPlayed, 10, 25, 50, false, EAchSortCategory.Beginner, 1),
		new Achievement(39, "Rushing TDs", EAchievements.TotalRushingTDsTeam, 1, 25, 100, true, EAchSortCategory.Beginner, 2),
		new Achievement(40, "Passing TDs", EAchievements.TotalPassingTDsTeam, 1, 25, 100, true, EAchSortCategory.Beginner, 3),
		new Achievement(6, "Field Goals in a Game", EAchievements.TeamFieldGoalsInAGame, 2, 4, 6, true, EAchSortCategory.Beginner, 4),
		new Achievement(41, "First Downs", EAchievements.TotalFirstDowns, 250, 500, 1000, false, EAchSortCategory.Beginner, 5),
		new Achievement(8, "Takeaways in a Game", EAchievements.TeamTakeawaysInAGame, 3, 4, 5, true, EAchSortCategory.Beginner, 6),
		new Achievement(9, "3rd Down Conversions in a Game", EAchievements.Team3rdDownConversionsInAGame, 4, 6, 8, true, EAchSortCategory.Beginner, 7),
		new Achievement(10, "4th Down Conversions in a Game", EAchievements.Team4thDownConversionsInAGame, 2, 3, 4, true, EAchSortCategory.Beginner, 8),
		new Achievement(42, "Points Scored", EAchievements.TotalPoints, 500, 1000, 2000, false, EAchSortCategory.Beginner, 9),
		new Achievement(12, "Sacks", EAchievements.TotalTeamDefensiveSacks, 150, 300, 600, false, EAchSortCategory.Advanced, 10),
		new Achievement(13, "First Downs", EAchievements.TotalFirstDowns, 1500, 3000, 5000, false, EAchSortCategory.Advanced, 11),
		new Achievement(14, "Points Scored", EAchievements.TotalPoints, 2500, 5000, 10000, false, EAchSortCategory.Advanced, 12),
		new Achievement(15, "Pass Completions", EAchievements.TotalPassCompletions, 500, 1500, 3000, false, EAchSortCategory.Advanced, 13),
		new Achievement(16, "Rush Yards", EAchievements.TotalRushingYards, 1000, 2500, 5000, false, EAchSortCategory.Advanced, 14),
		new Achievement(17, "Passing Yards", EAchievements.TotalPassingYards, 2000, 4000, 7500, false, EAchSortCategory.Advanced, 15),
		new Achievement(18, "Field Goals", EAchievements.TotalTeamFieldGoals, 100, 250, 500, false, EAchSortCategory.Advanced, 16),
		new Achievement(19, "Rush TDs by a Player in a Game", EAchievements.RushingTDsByOnePlayerInAGame, 4, 5, 6, true, EAchSortCategory.Advanced, 17),
		new Achievement(20, "Receiving TDs by a Player in a Game", EAchievements.ReceivingTDsByOnePlayerInAGame, 4, 5, 6, true, EAchSortCategory.Advanced, 18),
		new Achievement(21, "Passing TDs by a Player in a Game", EAchievements.PassingTDsByOnePlayerInAGame, 5, 6, 7, true, EAchSortCategory.Advanced, 19),
		new Achievement(22, "Rush Yards by a Player in a Game", EAchievements.RushingYardsByOnePlayerInAGame, 150, 200, 275, true, EAchSortCategory.Advanced, 20),
		new Achievement(23, "Receiving Yards by a Player in a Game", EAchievements.ReceivingYardsByOnePlayerInAGame, 150, 225, 300, true, EAchSortCategory.Advanced, 21),
		new Achievement(24, "Passing Yards by a Player in a Game", EAchievements.PassingYardsByOnePlayerInAGame, 400, 500, 600, true, EAchSortCategory.Advanced, 22),
		new Achievement(25, "Field Goals of 50+ yards", EAchievements.TotalTeam50PlusFieldGoals, 25, 50, 100, false, EAchSortCategory.Expert, 23),
		new Achievement(26, "Punts Inside the 20", EAchievements.TotalTeamPuntsInsideThe20, 100, 250, 500, false, EAchSortCategory.Expert, 24),
		new Achievement(27, "2 Point Conversions", EAchievements.TotalTeam2PointConversions, 25, 50, 100, false, EAchSortCategory.Expert, 25),
		new Achievement(28, "4th Down Conversions", EAchievements.TotalTeam4thDownConversions, 25, 50, 100, false, EAchSortCategory.Expert, 26),
		new Achievement(29, "Rushes of 20+ yards", EAchievements.TotalRushesOf20OrMoreYards, 50, 100, 250, false, EAchSortCategory.Expert, 27),
		new Achievement(30, "Longest Win Streak", EAchievements.LongestUserWinStreak, 10, 25, 50, false, EAchSortCategory.Expert, 28),
		new Achievement(31, "Rush TDs by a Player", EAchievements.TotalRushingTDsByOnePlayer, 25, 100, 200, false, EAchSortCategory.Expert, 29),
		new Achievement(32, "Receiving TDs by a Player", EAchievements.TotalReceivingTDsByOnePlayer, 20, 100, 200, false, EAchSortCategory.Expert, 30),
		new Achievement(33, "Passing TDs by a Player", EAchievements.TotalPassingTDsByOnePlayer, 100, 250, 500, false, EAchSortCategory.Expert, 31),
		new Achievement(34, "Defensive TDs by a Player", EAchievements.TotalDefensiveTDsByOnePlayer, 10, 25, 50, false, EAchSortCategory.Expert, 32),
		new Achievement(35, "Tackles by a Player", EAchievements.TotalTacklesByOnePlayer, 1000, 2000, 5000, false, EAchSortCategory.Expert, 33),
		new Achievement(36, "Sacks by a Player", EAchievements.TotalSacksByOnePlayer, 50, 100, 250, false, EAchSortCategory.Expert, 34),
		new Achievement(37, "Fumbles Forced by a Player", EAchievements.TotalForcedFumblesByOnePlayer, 10, 25, 50, false, EAchSortCategory.Expert, 35),
		new Achievement(38, "Interceptions by a Player", EAchievements.TotalInterceptionsByOnePlayer, 25, 50, 100, false, EAchSortCategory.Expert, 36),
		new Achievement(43, "Sacks", EAchievements.TotalTeamDefensiveSacks, 10000, 25000, 50000, false, EAchSortCategory.Insane, 37),
		new Achievement(44, "First Downs", EAchievements.TotalFirstDowns, 25000, 50000, 100000, false, EAchSortCategory.Insane, 38),
		new Achievement(45, "Points Scored", EAchievements.TotalPoints, 50000, 100000, 200000, false, EAchSortCategory.Insane, 39),
		new Achievement(46, "Pass Completions", EAchievements.TotalPassCompletions, 100000, 250000, 500000, false, EAchSortCategory.Insane, 40),
		new Achievement(47, "Rush Yards", EAchievements.TotalRushingYards, 250000, 500000, 1000000, false, EAchSortCategory.Insane, 41),
		new Achievement(48, "Passing Yards", EAchievements.TotalPassingYards, 250000, 500000, 1000000, false, EAchSortCategory.Insane, 42),
		new Achievement(49, "Field Goals", EAchievements.TotalTeamFieldGoals, 2500, 5000, 10000, false, EAchSortCategory.Insane, 43),
		new Achievement(50, "Rushing TDs", EAchievements.TotalRushingTDsTeam, 5000, 10000, 25000, true, EAchSortCategory.Insane, 44),
		new Achievement(51, "Passing TDs", EAchievements.TotalPassingTDsTeam, 5000, 10000, 25000, true, EAchSortCategory.Insane, 45),
	};

	/// <summary>
	/// Static field initializers run in the order written, so this reads Items only after the list
	/// is built. The count is copied once, and every loop below is bounded by this copy rather than
	/// by Items.Count.
	/// </summary>
	public static int MAX_ACHIEVEMENTS = Items.Count;


	//-------------------------------------------------------------------------
	public static bool UpdateAllUserAchievementLevelsAtEndOfInning(GameData gameData, out string strAchievement, out int iCount)
	{
		// Only entries whose bCheckAfterEveryInning is true are evaluated, and bGameInProgress is
		// passed as true so the counts combine stored career totals with the game so far. If no
		// level rises, iCount stays 0, strAchievement stays null and the method returns false.
		int iIndex;
		EUserAchievementLevel updatedUserAchievementLevel;
		EUserAchievementLevel currentUserAchievementLevel;
		bool bAtLeastOneAchievementUpdated = false;

		strAchievement = null;
		iCount = 0;

		for (iIndex = 0; iIndex < MAX_ACHIEVEMENTS; iIndex++)
		{
			if (Items[iIndex].bCheckAfterEveryInning)
			{
				currentUserAchievementLevel = AppManager.Instance.UserData.UserAchievementData.GetLevelUnlocked(Items[iIndex].ID);

				// For Rushing TDs (ID 39, with marks 1, 25 and 100), 20 stored career TDs plus 5
				// in this game make 25, which earns Silver.
				updatedUserAchievementLevel = GetUpdatedLevelForUserAchievement(Items[iIndex], gameData, true);

				// Only a level above the stored one is written; an equal or lower result leaves
				// the saved level as it was.
				if (updatedUserAchievementLevel > currentUserAchievementLevel)
				{
					AppManager.Instance.UserData.UserAchievementData.SetLevelUnlocked(Items[iIndex].ID, updatedUserAchievementLevel);
					bAtLeastOneAchievementUpdated = true;
					// This is overwritten on each raise, so after several raises it names only the
					// last entry in list order; iCount tells the caller how many entries rose.
					strAchievement = Items[iIndex].NameID;
					iCount++;
				}
			}
		}

		if (bAtLeastOneAchievementUpdated)
		{
			// Only the UserAchievementData attribute is written back, and only when some level
			// rose, so an inning with no change causes no save.
			Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string>() { "UserAchievementData" });
		}

		return bAtLeastOneAchievementUpdated;
	}

	//-------------------------------------------------------------------------
	public static bool UpdateUserAchievementDataAtEndOfGame(GameData gameData, out string strAchievement, out int iCount)
	{
		// Every entry is checked, flagged or not, with bGameInProgress false, so the current
		// game's totals are not added to the career figures; per-game entries still read the
		// finished game's stats from gameData. The out values follow the same rules as the inning
		// check, but this method persists nothing.
		int iIndex;
		EUserAchievementLevel updatedUserAchievementLevel;
		EUserAchievementLevel currentUserAchievementLevel;
		bool bAtLeastOneAchievementUpdated = false;

		strAchievement = null;
		iCount = 0;

		for (iIndex = 0; iIndex < MAX_ACHIEVEMENTS; iIndex++)
		{
			currentUserAchievementLevel = AppManager.Instance.UserData.UserAchievementData.GetLevelUnlocked(Items[iIndex].ID);

			updatedUserAchievementLevel = GetUpdatedLevelForUserAchievement(Items[iIndex], gameData, false);

			if (updatedUserAchievementLevel > currentUserAchievementLevel)
			{
				AppManager.Instance.UserData.UserAchievementData.SetLevelUnlocked(Items[iIndex].ID, updatedUserAchievementLevel);
				bAtLeastOneAchievementUpdated = true;
				strAchievement = Items[iIndex].NameID;
				iCount++;
			}
		}

		return bAtLeastOneAchievementUpdated;
	}

	//-------------------------------------------------------------------------
	public static int HowManyDoesUserHaveUncollected()
	{
		// This counts entries, not tiers: an entry unlocked at Gold but collected only at Bronze
		// adds 1, and an entry whose two stored levels match adds nothing.
		int nUncollected = 0;
		for (int achievementIndex = 0; achievementIndex < MAX_ACHIEVEMENTS; achievementIndex++)
		{
			// Both levels are looked up by the entry's ID, so the same ID keys the unlocked data
			// and the collected data.
			EUserAchievementLevel userUnlockedLevel = AppManager.Instance.UserData.UserAchievementData.GetLevelUnlocked(Items[achievementIndex].ID);
			EUserAchievementLevel userCollectedLevel = AppManager.Instance.UserData.UserAchievementData.GetLevelCollected(Items[achievementIndex].ID);
			if(userUnlockedLevel != userCollectedLevel)
			{
				nUncollected++;
			}
		}
		return nUncollected;
	}
	//-------------------------------------------------------------------------
	private static EUserAchievementLevel GetUpdatedLevelForUserAchievement(Achievement achievement, GameData gameData, bool bGameInProgress)
	{
		EUserAchievementLevel level = EUserAchievementLevel.None;

		// Five sources feed the count: the user's win and loss record, the stored career team
		// totals, this game's team totals, the stored per-player career stats and this game's
		// per-player stats.
		UserStatData userStatData = AppManager.Instance.UserData.UserStatData;
		Stats userStatsForTeam = AppManager.Instance.UserData.ForTeamStats;
		// gameData.UserTeam() is read here for every entry, even entries that use only stored
		// data, so it must return a team before any achievement can be evaluated.
		Stats teamStats = gameData.UserTeam().TeamStats;
		DictionaryOfStats userStatsForPlayers = AppManager.Instance.UserData.PlayerStats;
		DictionaryOfStats playerStats = gameData.UserTeam().PlayerStats;

		int nCount = 0;

		// A type with no case below leaves nCount at 0, which earns no tier unless the Bronze
		// threshold is 0 or less.
		switch (achievement.Type)
		{
			case EAchievements.TotalUserWins:
				nCount = userStatData.OverallWins;
				break;

			case EAchievements.TotalUserTeamGamesPlayed:
				// Games played is wins plus losses; 7 wins and 4 losses give 11, which passes the
				// Bronze mark of 10.
				nCount = userStatData.OverallWins + userStatData.OverallLosses;
				break;

			case EAchievements.TeamRushingYardsInAGame:				
				// Per-game cases read only the game held in gameData, so the figure covers that
				// one game whatever bGameInProgress says.
				nCount = teamStats.Get(EStats.RushingYards);
				break;

			case EAchievements.TeamPassingYardsInAGame:				
				nCount = teamStats.Get(EStats.PassingYards);
				break;

			case EAchievements.TeamRushingTDsInAGame:				
				nCount = teamStats.Get(EStats.RushingTDs);
				break;

			case EAchievements.TeamPassingTDsInAGame:			
				nCount = teamStats.Get(EStats.PassingTDs);
				break;

			case EAchievements.TeamFieldGoalsInAGame:				
				nCount = teamStats.Get(EStats.FieldGoalsMade);
				break;
    
			case EAchievements.TeamFirstDownsInAGame:				
				nCount = teamStats.Get(EStats.FirstDownsTotal);
				break;

			case EAchievements.TeamTakeawaysInAGame:				
				// Takeaways add interceptions to recovered fumbles: 2 plus 1 gives 3, the Bronze
				// mark for this entry.
				nCount = teamStats.Get(EStats.DefenseInterceptions) + teamStats.Get(EStats.DefenseFumblesRecovered);
				break;

			case EAchievements.Team3rdDownConversionsInAGame:				
				nCount = teamStats.Get(EStats.ThirdDownConversions);
				break;

			case EAchievements.Team4thDownConversionsInAGame:				
				nCount = teamStats.Get(EStats.FourthDownConversions);
				break;

			case EAchievements.TeamPointsScoredInAGame:				
				nCount = teamStats.Get(EStats.ScoringTotalPoints);
				break;      

			// Career team cases start from the stored total and add the game in progress only
			// during the inning check; 48 stored plus 3 this game count as 51 then. At end of game
			// only the stored value is read.
			case EAchievements.TotalRushesOf20OrMoreYards:				
				nCount = userStatsForTeam.Get(EStats.RushingPlays20YardsOrMore);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.RushingPlays20YardsOrMore);
				}
				break;

			case EAchievements.TotalFirstDowns:				
				nCount = userStatsForTeam.Get(EStats.FirstDownsTotal);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.FirstDownsTotal);
				}
				break;

			case EAchievements.TotalPoints:				
				nCount = userStatsForTeam.Get(EStats.ScoringTotalPoints);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.ScoringTotalPoints);
				}
				break;

			case EAchievements.TotalRushingTDsTeam:				
				nCount = userStatsForTeam.Get(EStats.RushingTDs);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.RushingTDs);
				}
				break;

			case EAchievements.TotalPassingTDsTeam:				
				nCount = userStatsForTeam.Get(EStats.PassingTDs);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.PassingTDs);
				}
				break;

			case EAchievements.TotalTeam50PlusFieldGoals:				
				nCount = userStatsForTeam.Get(EStats.FieldGoalsMade50Plus);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.FieldGoalsMade50Plus);
				}
				break;

			case EAchievements.TotalTeamPuntsInsideThe20:				
				nCount = userStatsForTeam.Get(EStats.PuntsInside20YardLine);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.PuntsInside20YardLine);
				}
				break;

			case EAchievements.TotalTeamDefensiveSacks:				
				nCount = userStatsForTeam.Get(EStats.DefenseSacks);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.DefenseSacks);
				}
				break;

			case EAchievements.TotalPassCompletions:				
				nCount = userStatsForTeam.Get(EStats.PassesComplete);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.PassesComplete);
				}
				break;

			case EAchievements.TotalRushingYards:				
				nCount = userStatsForTeam.Get(EStats.RushingYards);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.RushingYards);
				}
				break;

			case EAchievements.TotalPassingYards:				
				nCount = userStatsForTeam.Get(EStats.PassingYards);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.PassingYards);
				}
				break;

			case EAchievements.TotalTeamFieldGoals:				
				nCount = userStatsForTeam.Get(EStats.FieldGoalsMade);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.FieldGoalsMade);
				}
				break;

			case EAchievements.TotalTeam2PointConversions:				
				nCount = userStatsForTeam.Get(EStats.ScoringTwoPointConversions);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.ScoringTwoPointConversions);
				}
				break;

			case EAchievements.TotalTeam4thDownConversions:				
				nCount = userStatsForTeam.Get(EStats.FourthDownConversions);
				if (bGameInProgress)
				{
					nCount += teamStats.Get(EStats.FourthDownConversions);
				}
				break;

			case EAchievements.LongestUserWinStreak:				
				// OverallStreak is read as stored, and nothing from the game in progress is added
				// to it.
				nCount = userStatData.OverallStreak;
				break;

			case EAchievements.RushingTDsByOnePlayerInAGame:
				// Single-game player cases take the highest figure that any one player has in this
				// game's player stats.
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.RushingTDs, playerStats);
				break;

			case EAchievements.ReceivingTDsByOnePlayerInAGame:
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.ReceivingTDs, playerStats);
				break;

			case EAchievements.PassingTDsByOnePlayerInAGame:
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.PassingTDs, playerStats);
				break;

			case EAchievements.RushingYardsByOnePlayerInAGame:
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.RushingYards, playerStats);
				break;

			case EAchievements.ReceivingYardsByOnePlayerInAGame:
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.ReceivingYards, playerStats);
				break;

			case EAchievements.PassingYardsByOnePlayerInAGame:
				nCount = FootballStatFormat.GetHighestSingleGameStatForAnyPlayer(EStats.PassingYards, playerStats);
				break;

			// Career player cases ask for the best career figure of any single player. During the
			// inning check this game's player stats are passed in as well; at end of game null is
			// passed, so only the stored per-player stats are supplied.
			case EAchievements.TotalRushingTDsByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.RushingTDs, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.RushingTDs, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalReceivingTDsByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.ReceivingTDs, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.ReceivingTDs, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalPassingTDsByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PassingTDs, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.PassingTDs, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalDefensiveTDsByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefensiveTouchdowns, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefensiveTouchdowns, userStatsForPlayers,  null);
				}
				break;

			case EAchievements.TotalTacklesByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseTackles, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseTackles, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalSacksByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseSacks, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseSacks, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalForcedFumblesByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseFumblesForced, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseFumblesForced, userStatsForPlayers, null);
				}
				break;

			case EAchievements.TotalInterceptionsByOnePlayer:
				if (bGameInProgress)
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseInterceptions, userStatsForPlayers, playerStats);
				}
				else
				{
					nCount = FootballStatFormat.GetHighestCareerStatForAnyPlayer(EStats.DefenseInterceptions, userStatsForPlayers, null);
				}
				break;
		}

		// The raw count goes to the Android game services wrapper for every entry evaluated,
		// before tiering and whether or not the stored level changes.
		ASocial_Wrapper.Instance.AndroidGameServices.UpdateAchievementIncremental(achievement, nCount);

		// Tiers are tested from Gold down, so the highest threshold reached wins: with Wins (5, 10
		// and 25), 12 wins give Silver and 4 give None.
		if (nCount >= achievement.iNeededForGold)
		{
			level = EUserAchievementLevel.Gold;
		}
		else if (nCount >= achievement.iNeededForSilver)
		{
			level = EUserAchievementLevel.Silver;
		}
		else if (nCount >= achievement.iNeededForBronze)
		{
			level = EUserAchievementLevel.Bronze;
		}

		return level;
	}

	//-------------------------------------------------------------------------
}
