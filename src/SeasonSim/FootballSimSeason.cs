/*
 * Runs a whole season with FootballSimQuick: InitSeason turns rosters into named TeamStats
 * entries, SimSeason plays every pairing and accumulates results, then sorts the list into
 * standings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeasonSim
{
	public class FootballSimSeason
	{
		
		private List<TeamStats> _TournamentTeamsStats = new List<TeamStats>();
		
		private FootballSimQuick _FootballSimQuick = new FootballSimQuick();
		
		public FootballSimSeason()
		{
			
		}
		
		
		public void InitSeason(UserData[] userData)
		{
			for(int i=0;i<userData.Length;i++){
				TeamStats _teamStats = new TeamStats();
				_teamStats._RosterData = userData[i].RosterData;
				_teamStats._TeamName = "Team" + (i+1);
				_TournamentTeamsStats.Add(_teamStats);
			}
			
		}
		
		public void InitSeason(RosterData[] rosterData)
		{
			for(int i=0;i<rosterData.Length;i++){
				TeamStats _teamStats = new TeamStats();
				_teamStats._RosterData = rosterData[i] ;
				_teamStats._TeamName = "Team" + (i+1);
				_TournamentTeamsStats.Add(_teamStats);
			}
			
		}
		
		
		
		
		/// <summary>
		/// Every ordered pair with i different from j plays once with i at home, so each pair meets
		/// twice; 4 teams give 12 games and 6 per team. Totals add onto existing values, so a
		/// second call continues from the first season's records.
		/// </summary>
		public List<TeamStats> SimSeason()
		{
			for(int i=0;i<_TournamentTeamsStats.Count;i++){
				for(int j=0;j<_TournamentTeamsStats.Count;j++){
					if(i!=j){
						int homeTeamFinalScore = 0;
						int awayTeamFinalScore = 0;
						_FootballSimQuick.DoSim(_TournamentTeamsStats[i]._RosterData,_TournamentTeamsStats[j]._RosterData,out homeTeamFinalScore,out awayTeamFinalScore );
					
						// Equal scores fall into the else branch and count as a home loss; DoSim
						// adds 3 or 6 points to one side whenever regulation ends level, so its
						// results are never tied.
						if(homeTeamFinalScore > awayTeamFinalScore){
						
							//HOME IS WINNER
							_TournamentTeamsStats[i]._Wins++;
							_TournamentTeamsStats[i]._PointsFor += homeTeamFinalScore;
							_TournamentTeamsStats[i]._PointsAgainst += awayTeamFinalScore;
							
							_TournamentTeamsStats[j]._Losses++;
							_TournamentTeamsStats[j]._PointsFor += awayTeamFinalScore;
							_TournamentTeamsStats[j]._PointsAgainst += homeTeamFinalScore;
						}else{
							//AWAY IS WINNER
							_TournamentTeamsStats[i]._Losses++;
							_TournamentTeamsStats[i]._PointsFor += homeTeamFinalScore;
							_TournamentTeamsStats[i]._PointsAgainst += awayTeamFinalScore;
							
							_TournamentTeamsStats[j]._Wins++;
							_TournamentTeamsStats[j]._PointsFor += awayTeamFinalScore;
							_TournamentTeamsStats[j]._PointsAgainst += homeTeamFinalScore;
						}
						
					}
				}
			}
			
			SortStandings();
			
			return _TournamentTeamsStats;
		}
		
		
		static System.Comparison<TeamStats> abb;
		
		private void SortStandings()
		{
			// Orders by win percentage, highest first; point difference plays no part, and
			// List.Sort is not stable, so teams with equal percentages may come out in any order.
			_TournamentTeamsStats.Sort(delegate(TeamStats team1, TeamStats team2)
			{		
				return team2._WinPct.CompareTo(team1._WinPct);
			});
		}
		
	}
}
