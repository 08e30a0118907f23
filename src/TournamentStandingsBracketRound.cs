/*
 * Shows one round of a bracket tournament: two team helmets, lines marking who advanced, and the
 * score of the latest game. Set fills it from the user's active uniform and name plus one round's
 * data. SetOpponentHatInUserHatSlot puts an earlier round's opponent in the user's slot and clears
 * the result markers.
 */
using UnityEngine;
using Zenmetor.Localization;


public class TournamentStandingsBracketRound : MonoBehaviour
{
	public GameObject UserHelmet;
	public GameObject OpponentHelmet;
	public GameObject UserAdvanceToNextRoundLine;
	public GameObject OpponentAdvanceToNextRoundLine;
	public UILabel RoundScoreLabel;

	/// <summary>
	/// Accepts a null round: the opponent logo is left as it was, both lines are hidden and the
	/// score is cleared.
	/// </summary>
	public void Set (BracketTournamentRoundData btrd)
	{
		//	User
		if (UserHelmet != null)
		{
			TeamLogoItem logo = UserHelmet.GetComponent<TeamLogoItem>();
			if (logo != null)
			{
				logo.Set(AppManager.Instance.UserData.ActiveUniform.HomeUniform, AppManager.Instance.UserData.Name);
			}
		}

		//	Opponent
		if (OpponentHelmet != null)
		{
			TeamLogoItem logo = OpponentHelmet.GetComponent<TeamLogoItem>();
			if (logo != null && btrd != null && btrd.OpponentUniform != null)
			{
				logo.Set(btrd.OpponentUniform.HomeUniform, btrd.OpponentName);
			}
		}

		//	Indicators if the user/opponent wins or loses
		if (UserAdvanceToNextRoundLine != null)
		{
			// btrd is null-checked here as for the opponent logo above.
			UserAdvanceToNextRoundLine.SetActive(btrd != null && btrd.Wins > 0);
		}
		if (OpponentAdvanceToNextRoundLine != null)
		{
			OpponentAdvanceToNextRoundLine.SetActive(btrd != null && btrd.Losses > 0);
		}

		//	Final Scores
		if (RoundScoreLabel != null)
		{
			// When both scores are zero the label is emptied instead of showing 0 - 0.
			if (btrd != null && (btrd.FinalScoreUserMostRecentGame != 0 || btrd.FinalScoreOpponentMostRecentGame != 0))
			{
				RoundScoreLabel.text = string.Format(Strings.GetString("{0} - {1}"), btrd.FinalScoreUserMostRecentGame, btrd.FinalScoreOpponentMostRecentGame);
			}
			else
			{
				RoundScoreLabel.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Both rounds and their OpponentUniform must be non-null when the helmets carry logos, since
	/// they are read without checks; both lines are hidden and the score cleared.
	/// </summary>
	public void SetOpponentHatInUserHatSlot(BracketTournamentRoundData btrdOpponentEarlierRound, BracketTournamentRoundData btrd)
	{
		//	User
		if (UserHelmet != null)
		{
			TeamLogoItem logo = UserHelmet.GetComponent<TeamLogoItem>();
			if (logo != null)
			{
				logo.Set(btrdOpponentEarlierRound.OpponentUniform.HomeUniform, btrdOpponentEarlierRound.OpponentName);
			}
		}

		//	Opponent
		if (OpponentHelmet != null)
		{
			TeamLogoItem logo = OpponentHelmet.GetComponent<TeamLogoItem>();
			if (logo != null)
			{
				logo.Set(btrd.OpponentUniform.HomeUniform, btrd.OpponentName);
			}
		}

		//	Indicators if the user/opponent wins or loses
		if (UserAdvanceToNextRoundLine != null)
		{
			UserAdvanceToNextRoundLine.SetActive(false);
		}
		if (OpponentAdvanceToNextRoundLine != null)
		{
			OpponentAdvanceToNextRoundLine.SetActive(false);
		}

		//	Final Scores
		if (RoundScoreLabel != null)
		{
			RoundScoreLabel.text = string.Empty;
		}
	}
}
