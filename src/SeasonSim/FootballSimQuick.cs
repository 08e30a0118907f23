using UnityEngine;

namespace SeasonSim
{
	public class FootballSimQuick
	{
		
		public FootballSimQuick()
		{
			
		}
		
		
		/// <summary>
		/// Four quarters, each with 2 to 5 possessions, because the integer Random.Range leaves out
		/// its upper bound. The ball changes sides after every possession.
		/// </summary>
		public void DoSim(RosterData homeRosterData, RosterData awayRosterData, out int homeTeamFinalScore, out int awayTeamFinalScore)
		{
			int homeTeamScore = 0;
			int awayTeamScore = 0;
			
			
			
			int minNumberOfTurns = 2;
			int maxNumberOfTurns = 6;
			
			
			//--get random here to determine if home or away has the ball (offense) @ start
			bool HomeHasBall = false;
			// Integer Random.Range(0,100) gives 0 to 99, so values 51 to 99 give the home team the
			// first possession, which is 49 out of 100.
			bool bWonTossUp = RandomWithin(0,100) > 50;
			
			
			RosterData OffenseTeamRosterData;
			RosterData DefenseTeamRosterData;
			
			if(bWonTossUp)
			{
				OffenseTeamRosterData = homeRosterData;
				DefenseTeamRosterData = awayRosterData;
				HomeHasBall = true;
			}
			else
			{
				OffenseTeamRosterData = awayRosterData;
				DefenseTeamRosterData = homeRosterData;
				HomeHasBall = false;
			}
			
			
			// One morale value is drawn per match and used for every possession, whichever team
			// has the ball.
			float offenseMorale = RandomWithin(0f,1f);
			
			for(int i=0;i<4;i++) //4 quarters
			{
				
				int numberOfTurnsInQuarter = RandomWithin(minNumberOfTurns,maxNumberOfTurns);
				
				
				for(int j=0;j<numberOfTurnsInQuarter;j++) //number of turns in the quarter
				{
					//--------simulate 1 play
					int addedPointsFromDrive = SimulateAPlay(OffenseTeamRosterData,DefenseTeamRosterData,(!HomeHasBall)?awayTeamScore:homeTeamScore,(!HomeHasBall)?homeTeamScore:awayTeamScore,offenseMorale);
					
					
					//toggle ball
					
					if(HomeHasBall)
					{
						// Points go to the team that just had the ball, so they are credited
						// before the sides swap.
						OffenseTeamRosterData = awayRosterData;
						DefenseTeamRosterData = homeRosterData;
						HomeHasBall = false;
						
						homeTeamScore+= addedPointsFromDrive;
					}
					else
					{
						OffenseTeamRosterData = homeRosterData;
						DefenseTeamRosterData = awayRosterData;
						HomeHasBall = true;
						
						awayTeamScore+= addedPointsFromDrive;
					}
				}
			}
			
			
			if(homeTeamScore == awayTeamScore)
			{
				// The tiebreaker only says whether the team holding the ball scored; a positive
				// result then adds 3 or 6 to that team, otherwise to the other side.
				int addedPointsFromTieBreaker = SimulateTieBreaker(OffenseTeamRosterData,DefenseTeamRosterData,(!HomeHasBall)?awayTeamScore:homeTeamScore,(!HomeHasBall)?homeTeamScore:awayTeamScore,offenseMorale);
				
				if((addedPointsFromTieBreaker > 0) == HomeHasBall)
				{
					homeTeamScore+= (RandomWithin(0f,1f)<0.75f)?3:6;
				}
				else
				{
					awayTeamScore+= (RandomWithin(0f,1f)<0.75f)?3:6;
				}
				
			}
			
			
			Debug.Log("HOME : " + homeTeamScore + " AWAY : " + awayTeamScore);
			
			
			homeTeamFinalScore = homeTeamScore;
			awayTeamFinalScore = awayTeamScore;
			
		}
		
		
		
		private int SimulateAPlay(RosterData offenseRosterData, RosterData defenseRosterData, int offenseScore, int defenseScore,float offenseMorale)
		{
			
			// Each rating is a fraction of its maximum. The touchdown chance is offense over
			// offense plus defense; for example 0.6 offense and 0.4 defense give 0.6.
			float OffenseRating = offenseRosterData.GetPassingRatingCheckmarksPctOfMaxScore();
			float RunRating = offenseRosterData.GetRushingRatingCheckmarksPctOfMaxScore();
			
			
			float averageOffenseRating = (OffenseRating + RunRating)/2f;
			
			
			float DefenseRating = defenseRosterData.GetDefenseRatingCheckmarksPctOfMaxScore();
			
			
			float percentageOfTouchDown = averageOffenseRating/(DefenseRating + averageOffenseRating);
			
			float OffenseMorale = offenseMorale;
			
			
			//--if defense is dogging out the Offense....defense gets a boost (sack,int, fumble)
			
			float percentSacks = RandomWithin(0f,1f);
			
			// When the defense has the better roster, the ratio above is replaced by one minus the
			// defense's fixed chance of stopping the drive, which grows with the gap. Each later
			// check overrides the one before, so a sack roll below 0.35 always wins.
			if(offenseRosterData.GetAverageRatingForRoster() < defenseRosterData.GetAverageRatingForRoster() )
			{
				float teamRatingDiff = defenseRosterData.GetAverageRatingForRoster() - offenseRosterData.GetAverageRatingForRoster();
				
				
				if(teamRatingDiff >3f)
				{
					if(OffenseMorale > 0.15f)
					{
						percentageOfTouchDown = 1 - 1;
					}
					
					if(percentSacks < 0.35f)
					{
						percentageOfTouchDown = 1 - 0.85f;
						
					}
					
				}else if (teamRatingDiff >2f)
				{
					if(OffenseMorale > 0.15f)
					{
						percentageOfTouchDown = 1 - 0.65f;
					}
					
					if(percentSacks < 0.35f)
					{
						percentageOfTouchDown = 1 - 0.5f;
						
					}
					
				}
				else
				{
					if(OffenseMorale > 0.15f)
					{
						percentageOfTouchDown = 1 - 0.55f;
					}
					
					if(percentSacks < 0.35f)
					{
						percentageOfTouchDown = 1 - 0.5f;
						
					}
				}
				
			}
			
			
			//--team score things for endgame
			if(offenseScore < defenseScore)
			{
				// A team trailing by more than 30 points gets a fixed chance, which is certain
				// when it has not scored yet.
				if(Mathf.Abs(defenseScore - offenseScore) > 30 )
				{
					if(offenseScore == 0)
					{
						percentageOfTouchDown = 1;
					}else{
						percentageOfTouchDown = 0.5f;
					}
				}
			}
			
			
			
			float odd = RandomWithin(0f,1f);;
			
			int pointsScored = 0;
			
			// After a touchdown, a roll below 0.5 tries the kick, a roll from 0.5 to 0.65 goes for
			// two, and any higher roll adds nothing.
			if(odd < percentageOfTouchDown)
			{
				pointsScored += 6;
				
				odd = RandomWithin(0f,1f);
				if(odd < 0.5f)
				{
					//--special teams means - extra point kick goes through
					var specialTeamsRating = offenseRosterData.GetSpecialTeamsRatingCheckmarksPctOfMaxScore();
					
					odd = RandomWithin(0f,1f);
					if(odd < specialTeamsRating)
					{
						pointsScored += 1;
					}
				}else if(odd < 0.65f){
					//--try for 2 points -- special teams doesnt matter here.  The percent chance offense gets it.
					odd = RandomWithin(0f,1f);
					if(odd < percentageOfTouchDown)
					{
						pointsScored += 2;
					}
					
				}
				
			}
			else
			{
				//--failed 6pt play, special teams rating decides the field goal
				var specialTeamsRating = offenseRosterData.GetSpecialTeamsRatingCheckmarksPctOfMaxScore();
				// A failed drive can still earn a field goal, with the chance set by special
				// teams.
				odd = RandomWithin(0f,1f);
				if(odd < specialTeamsRating)
				{
					pointsScored += 3;
				}
			}
			
			
			
			return pointsScored;
		}
		
		
		/// <summary>
		/// Any points on the extra play count as 3, whatever the play actually scored.
		/// </summary>
		private int SimulateTieBreaker(RosterData offenseRosterData, RosterData defenseRosterData, int homeScore, int awayScore,float offenseMorale)
		{
			
			int pointsScored = SimulateAPlay(offenseRosterData, defenseRosterData, homeScore, awayScore, offenseMorale);
			
			if(pointsScored > 0)
			{
				return 3;
			}
			
			return 0;
		}
		
		
		
		/// <summary>
		/// The integer overload never returns max; the float overload can return it.
		/// </summary>
		private int RandomWithin(int min, int max)
		{
			return UnityEngine.Random.Range(min,max);
			
		}
		private float RandomWithin(float min, float max)
		{
			return UnityEngine.Random.Range(min,max);
			
		}
		
		
	}
}
