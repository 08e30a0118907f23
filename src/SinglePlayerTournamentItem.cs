/*
 * Fills one tournament entry in a list: its name, the reward player, a join button for the entry
 * fee's currency, and a difficulty icon and label chosen from how far the opponents' division rank
 * is from the user's. Set keeps the tournament and callback, and JoinAction later hands that
 * tournament to the callback.
 */
using System;
using UnityEngine;
using Zenmetor.Localization;

public class SinglePlayerTournamentItem : MonoBehaviour
{
	public UILabel			TournamentLabel;
	public UILabel			PlayerNameLabel;
	public PlayerItem		RewardPlayer;
	private BracketTournament _tournament;

	public GameObject	SuperHardIcon;
	public GameObject	HardIcon;
	public GameObject	MediumIcon;
	public GameObject	EasyIcon;
	public GameObject	SuperEasyIcon;
	public UILabel		DifficultyLabel;

	public GameObject SoftCurrencyJoinButton;
	public UILabel SoftCurrencyJoinCostLabel;
	
	public GameObject HardCurrencyJoinButton;
	public UILabel HardCurrencyJoinCostLabel;
	
	System.Action<BracketTournament> _action;
	
	public void Set( BracketTournament tournament, System.Action<BracketTournament> action )
	{
		_action = action;
		_tournament = tournament;
		
		if(TournamentLabel != null)
		{
			TournamentLabel.text = tournament.Name;
		}

		string rewardId = tournament.GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster();
		
		if(RewardPlayer != null)
		{
			RewardPlayer.Set(rewardId, EPlayerPosition.None);
		}

		// Only one join button is shown, and any currency other than HARD uses the soft-currency
		// button.
		if(tournament.EntryFeeCurrencyType == ECurrencyType.HARD) {
			if(HardCurrencyJoinButton != null)
			{
				SoftCurrencyJoinButton.SetActive(false);
				HardCurrencyJoinButton.SetActive(true);
				
				if(HardCurrencyJoinCostLabel != null)
				{
					HardCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
				}
			}
		} else {
			if(SoftCurrencyJoinButton != null)
			{
				SoftCurrencyJoinButton.SetActive(true);
				HardCurrencyJoinButton.SetActive(false);
				
				if(SoftCurrencyJoinCostLabel != null)
				{
					SoftCurrencyJoinCostLabel.text = tournament.EntryFeeAmount.ToString();
				}
			}
		}

		// A larger difference means a harder tournament. For example, opponents at rank 5 and a
		// user at rank 3 give 2, which is very hard; 3 and 5 give -2, which is super easy.
		int divdiff = tournament.DivisionRankIDOpponents - AppManager.Instance.UserData.UserProgressionData.DivisionRank;
		bool easy = false;
		bool prettyEasy = false;
		bool even = false;
		bool hard = false;
		bool veryHard = false;

		// Exactly one flag becomes true, and every difference of -2 or lower falls to super easy.
		if(divdiff > 1) {
			veryHard = true;
		} else if (divdiff == 1) {
			hard = true;
		} else if (divdiff == 0) {
			even = true;
		} else if(divdiff == -1) {
			prettyEasy = true;
		} else {
			easy = true;
		}

		// Each icon is shown only for its own flag, so the other four are hidden.
		if(SuperHardIcon != null) {
			SuperHardIcon.SetActive(veryHard);
		}

		if(HardIcon != null) {
			HardIcon.SetActive(hard);
		}

		if(MediumIcon != null) {
			MediumIcon.SetActive(even);
		}

		if(EasyIcon != null) {
			EasyIcon.SetActive(prettyEasy);
		}

		if(SuperEasyIcon != null) {
			SuperEasyIcon.SetActive(easy);
		}

		// The label follows the same flag that picked the icon.
		if(DifficultyLabel != null) {
			if(veryHard) {
				DifficultyLabel.text = Strings.GetString("ULTRA HARD");
			} else if(hard) {
				DifficultyLabel.text = Strings.GetString("HARD");
			} else if(even) {
				DifficultyLabel.text = Strings.GetString("MEDIUM");
			} else if(prettyEasy) {
				DifficultyLabel.text = Strings.GetString("EASY");
			} else if(easy) {
				DifficultyLabel.text = Strings.GetString("SUPER EASY");
			}
		}
	}
	
	public void OnEnable() 
	{

	}
	
	public void JoinAction()
	{
		// Before Set runs there is no callback, so joining does nothing.
		if( _action != null )
		{
			_action( _tournament );
		}
	}
}
