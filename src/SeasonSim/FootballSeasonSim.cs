/*
 * Record types for a simulated season: TeamStats holds one team's roster and running win, loss and
 * points totals, MatchStats one fixture's teams, weekday and score, and SeasonStats lists of both.
 * FootballSeasonSim fills a SeasonStats with one TeamStats per roster.
 */
using System.Collections.Generic;

namespace SeasonSim
{
	public class TeamStats
	{
		public string _TeamName;
		
		public RosterData _RosterData;
		
		public int _Wins;
		public int _Losses;
		public int _PointsFor;
		public int _PointsAgainst;

		public TeamStats()
		{
			
		}
		
		/// <summary>
		/// Wins over games decided, for example 3 wins and 1 loss give 0.75; with no games both
		/// operands are zero and float division yields NaN.
		/// </summary>
		public float _WinPct{
			get{
				return (float)(_Wins )/ (float)(  _Wins +_Losses  );
			}
		}
		
		
		public int _PointsDiff{
			get{
				return _PointsFor - _PointsAgainst;
			}
		}
		
	}
	
	public class MatchStats
	{
		public string _HomeTeamName;
		public string _AwayTeamName;
		public int _Weekday;
		public int _HomeTeamScore;
		public int _AwayTeamScore;
		
		public bool _matchOver;
		
		public MatchStats()
		{
			
		}
	}

	public class SeasonStats
	{
		private List<MatchStats> _seasonMatches = new List<MatchStats>();
		/// <summary>
		/// The list itself is returned, so callers can add or change matches without going through
		/// AddMatchStats.
		/// </summary>
		public List<MatchStats> SeasonMatches
		{
			get { return _seasonMatches; }
		}
		
		private List<TeamStats> _teamStatsForSeason = new List<TeamStats>();

		public List<TeamStats> TeamStatsForSeason
		{
			get { return _teamStatsForSeason; }
		}
		
		
		
		public SeasonStats()
		{
			
		}
		
		public void AddTeamStats(TeamStats teamStat)
		{
			_teamStatsForSeason.Add(teamStat);
		}
		
		public void AddMatchStats(MatchStats matchStat)
		{
			_seasonMatches.Add(matchStat);
		}
		
		public int NumberOfTeams
		{
			get{
				return _teamStatsForSeason.Count;
			}
		}
		
		
	}
	
	
	
	public class FootballSeasonSim
	{
		
		
		private SeasonStats _seasonStats = new SeasonStats();
		
		private int _currentMatchday;
		
		
		
		public FootballSeasonSim()
		{
			
		}
		
		public void Init(UserData[] userData)
		{
			// Names come from the 1-based array position, Team1, Team2 and so on; calling Init
			// again appends further teams, starting again at Team1.
			for(int i=0;i<userData.Length;i++){
				TeamStats _teamStats = new TeamStats();
				_teamStats._RosterData = userData[i].RosterData;
				_teamStats._TeamName = "Team" + (i+1);
				_seasonStats.AddTeamStats(_teamStats);
			}
		}
		
		public void Init(RosterData[] rosterData)
		{
			for(int i=0;i<rosterData.Length;i++){
				TeamStats _teamStats = new TeamStats();
				_teamStats._RosterData = rosterData[i];
				_teamStats._TeamName = "Team" + (i+1);
				_seasonStats.AddTeamStats(_teamStats);
			}
		}
		
		
		private void ScheduleSeasonMatches()
		{
		}
		
	}
	

}
