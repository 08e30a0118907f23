/*
 * Builds the user's Prime Event opponent group for a division rank and saves it. A bonus-game
 * score update is sent first without a callback. Then the opponent query's callback converts the
 * results into tournament entries and pads them to the fixed group size with a configured playoff
 * roster. Finally it initializes the user's Prime Event rounds and saves "PrimeEventData",
 * reporting success to the caller.
 */
using System;
using System.Collections.Generic;
using GameServer;

namespace GameActions
{
	/// <summary>
	/// Class to encapsulate actions on a user's Prime Event.
	/// </summary>
	public class PrimeEventActions
	{
		/// <summary>
		/// The group size is used both as the requested opponent count and as the padding target.
		/// </summary>
		private static int iOpponentsInPrimeEventOpponentGroup	= 4;

		public static void GetOpponentsForPrimeEventForDivisionRank( int iDivisionRank, Action< bool > callback )
		{
			// Uses the user's stored division rank rather than the parameter, and passes no
			// callback, so the opponent request starts without waiting for it.
			Persistence.MatchMaking.UpdateBonusGameScore(
				AppManager.Instance.UserData.UserProgressionData.DivisionRank,
				null );

			// The same rank is passed as both range bounds.
			Persistence.MatchMaking.GetBonusGameOpponents(
				iDivisionRank,
				iDivisionRank,
				GameData.UserAttributesForGame,
                iOpponentsInPrimeEventOpponentGroup,
				( List< UserData > aOpponentData ) =>
				{
					if( aOpponentData == null )
						aOpponentData = new List< UserData >();
					
					// Make a list usable by RoundData
					List< UserDataForTournament > aUserDataForTournament = new List< UserDataForTournament >();
					for( int i = 0; i < aOpponentData.Count; i++ )
						aUserDataForTournament.Add( new UserDataForTournament(
							aOpponentData[ i ].ID,
							aOpponentData[ i ].Name,
							aOpponentData[ i ].RosterData,
							aOpponentData[ i ].UpgradesOwned,
							aOpponentData[ i ].ActiveUniformID,
							aOpponentData[ i ].Gameplan,
							aOpponentData[ i ].UserProgressionData ) );
					
					// Pad the list to prevent index out of bounds exceptions
					if( aUserDataForTournament.Count < iOpponentsInPrimeEventOpponentGroup )
					{
						// Fills any gap with copies of the playoff roster at index iDivisionRank,
						// so that rank must be a valid index. For example, one returned opponent
						// means three copies are added.
						UserData tUserData = AppManager.Instance.Configuration.PlayoffRosters.Items[ iDivisionRank ];
						while( aUserDataForTournament.Count < iOpponentsInPrimeEventOpponentGroup )
							aUserDataForTournament.Add( new UserDataForTournament(
								tUserData.ID,
								tUserData.Name,
								tUserData.RosterData,
								tUserData.UpgradesOwned,
								tUserData.ActiveUniformID,
								tUserData.Gameplan,
								tUserData.UserProgressionData ) );
					}

					// init the user's Prime Event data with the opponents
					AppManager.Instance.UserData.InitUserPrimeEventRoundsData( aUserDataForTournament );
					
					Persistence.User.SetAttributes(
						AppManager.Instance.UserData,
						new List< string >{ "PrimeEventData" },
						( ResponseStatus response ) => 
						{
							// The callback is optional and receives true only for NO_ERROR.
							if( callback != null )
								callback( response == ResponseStatus.NO_ERROR );
						} );
				} );
		}
	}
}
