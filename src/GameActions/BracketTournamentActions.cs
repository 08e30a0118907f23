/*
 * Starts a single-player bracket tournament. It checks the entry fee and asks matchmaking for up
 * to four opponents at the user's division rank. If fewer come back, configured playoff rosters
 * fill the rest. It then stores the bracket on the user data and spends the fee, saving
 * BracketTournamentData. The callback gets true only when the spend reports NO_ERROR.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameActions {
	public class BracketTournamentActions {
		#region Private Variables
		// Number of opponents requested for a single player tournament.
		static int iOpponentsInBracketTournament = 4;
		#endregion // Private Variables

		#region Public Methods
		/// <summary>
		/// Starts the single player tournament, charging the entry fee.
		/// </summary>
		/// <param name="bracketTournament">Bracket tournament.</param>
		/// <param name="callback">Callback invoked.</param>
		public static void StartSinglePlayerTournament(BracketTournament bracketTournament, System.Action<bool> callback) {
			// The balance check is local. The fee is spent only after the opponents arrive.
			if (AppManager.Instance.UserData.IsEnoughCurrency (bracketTournament.EntryFeeCurrencyType, bracketTournament.EntryFeeAmount)) {

				// "Hack/trick" the server by incrementing local casual game score before we ask for opponents
				Persistence.MatchMaking.UpdateBonusGameScore (AppManager.Instance.UserData.UserProgressionData.DivisionRank, null);
				Persistence.MatchMaking.GetBonusGameOpponents (AppManager.Instance.UserData.UserProgressionData.DivisionRank, AppManager.Instance.UserData.UserProgressionData.DivisionRank, GameData.UserAttributesForGame, iOpponentsInBracketTournament,
					delegate (List<UserData> aOpponentData) {
						// A null result counts as no opponents, so all four come from the default
						// rosters.
						if( aOpponentData == null)
							aOpponentData = new List<UserData>();
						List<UserDataForTournament> opponents = new List<UserDataForTournament>();
						for( int i = 0; i < aOpponentData.Count; i++)
							opponents.Add( new UserDataForTournament( aOpponentData[i].ID,
							                                 aOpponentData[i].Name,
							                                 aOpponentData[i].RosterData,
							                                 aOpponentData[i].UpgradesOwned,
							                                 aOpponentData[i].ActiveUniformID,
							                                 aOpponentData[i].Gameplan,
							                                 aOpponentData[i].UserProgressionData ));
						if( aOpponentData.Count < iOpponentsInBracketTournament)
							SetRemainingDefaultOpponents( bracketTournament, opponents);
						// The bracket is stored before the fee is spent, so it stays on the user
						// data even if the spend fails.
						AppManager.Instance.UserData.InitBracketTournamentData( bracketTournament.ID, opponents);

						List<string> attributeNames = new List<string>(){ "BracketTournamentData" };

						Persistence.Currency.SpendCurrency( AppManager.Instance.UserData, bracketTournament.EntryFeeCurrencyType, bracketTournament.EntryFeeAmount, attributeNames,
							delegate( GameServer.ResponseStatus aStatus) {
								if( callback != null)
									callback( aStatus == GameServer.ResponseStatus.NO_ERROR);
							});
					});
			} else {
				// When the balance is too low, the callback gets false first, and then the
				// not-enough-currency dialog is shown.
				if( callback != null)
					callback( false);
				IAPPopupsManager.ShowNotEnoughCurrencyDialog( bracketTournament.EntryFeeCurrencyType == ECurrencyType.HARD);
			}
		}
		#endregion // Public Methods

		#region Private Methods
		/// <summary>
		/// Sets the remaining default opponents (in almost all cases AI opponents).
		/// </summary>
		/// <param name="bracketTournament">Bracket tournament.</param>
		/// <param name="userData">user data/opponents</param>
		private static void SetRemainingDefaultOpponents( BracketTournament bracketTournament, List<UserDataForTournament> userData){
			int rankID;
			if( bracketTournament != null) {
				rankID = bracketTournament.DivisionRankIDOpponents;
				// The starting rank is raised to at least 3 minus the number of opponents found.
				// For example, with one opponent found and DivisionRankIDOpponents 0, rankID
				// becomes 2, and the three added rosters are ranks 2, 1 and 0.
				int max = 3-userData.Count;
				if( rankID < max)
					rankID = max;
			} else {
				// Without a tournament, the start is one rank below the user's division rank, but
				// never below 0.
				if( AppManager.Instance.UserData.UserProgressionData.DivisionRank > 0)
					rankID = AppManager.Instance.UserData.UserProgressionData.DivisionRank-1;
				else
					rankID = 0;
			}
			// The hard-coded 4 matches the opponent count requested from matchmaking.
			while( userData.Count < 4) { 
				UserData opponent = AppManager.Instance.Configuration.PlayoffRosters.getByRank( rankID);
				UserDataForTournament temp = new UserDataForTournament( opponent.ID, opponent.Name, opponent.RosterData, opponent.UpgradesOwned, opponent.ActiveUniformID, opponent.Gameplan, opponent.UserProgressionData);
				userData.Add( temp);
				// Once rank 0 is reached, any further opponents all use rank 0.
				if( rankID > 0) // progress to higher ranked opponents each opponent
					rankID--;
			}
		}
		#endregion // Private Methods
	}
}
