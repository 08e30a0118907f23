/*
 * Renders one bracket-tournament panel and handles its buttons. Set reads the global tournament
 * status and, for each status, turns the collect, join, game, bracket and reward areas on or off.
 * It then fills the bracket through PopulateBracketRoundVisuals and the reward through
 * PopulateRewardsArea, which fetches a player photo through a coroutine hosted on AppManager and
 * shows it in ImageLoadCallback. The button handlers read
 * AppManager.Instance.UserData.BracketTournamentData directly, not the data passed to Set. After a
 * reward is collected, the panel redraws itself by calling Set again with the action it stored
 * earlier.
 */
using UnityEngine;
using Zenmetor.Localization;
using System.Collections.Generic;
using Persistence;

public class TournamentStandingsItem : MonoBehaviour
{
	/// <summary>
	/// These references are assigned in the inspector. Every use below null-checks them, so any of
	/// them can be left unassigned in a layout.
	/// </summary>
	public UILabel TournamentTitleLabel;
	public GameObject CollectArea;
			public UILabel CollectYouWonLabel;
			public UILabel CollectButtonLabel;
	public GameObject JoinNewTournamentArea;
			public UILabel PreviousResultsLabel;
			public UILabel JoinNewTournamentLabel;
	public GameObject GameItemArea;
			public GameSinglePlayerTournamentItem gameSinglePlayerTournamentItem;
	public GameObject BracketsArea;
			/// <summary>
			/// There is one bracket widget per round, and tsbr1 to tsbr4 show round data indices 0
			/// to 3.
			/// </summary>
			public TournamentStandingsBracketRound tsbr1;
			public TournamentStandingsBracketRound tsbr2;
			public TournamentStandingsBracketRound tsbr3;
			public TournamentStandingsBracketRound tsbr4;
			public UILabel Round1Label;
			public UILabel Round1Opponent;
			public GameObject UserHelmet1;
			public GameObject OpponentHelmet1;
			public UILabel Round2Label;
			public UILabel Round2Opponent;
			public GameObject UserHelmet2;
			public GameObject OpponentHelmet2;
			public GameObject UserUnknown2;
			public GameObject OpponentUnknown2;
			public UILabel Round3Label;
			public UILabel Round3Opponent;
			public GameObject UserHelmet3;
			public GameObject OpponentHelmet3;
			public GameObject UserUnknown3;
			public GameObject OpponentUnknown3;
			public UILabel Round4Label;
			public UILabel Round4Opponent;
			public GameObject UserHelmet4;
			public GameObject OpponentHelmet4;
			public GameObject UserUnknown4;
			public GameObject OpponentUnknown4;
	public GameObject RewardsArea;
			public UILabel RewardsDescriptionLabel;
			public UILabel DifficultyTitleLabel;
			public UILabel DifficultyLabel; 
			public GameObject SuperHardIcon;
			public GameObject HardIcon;
			public GameObject MediumIcon;
			public GameObject EasyIcon;
			public GameObject SuperEasyIcon;
			public UILabel RewardLabel;
			public PlayerItem PlayerItem;
			public UITexture PlayerPhotoTexture;
			public UILabel NameLabel;

	/// <summary>
	/// Set stores this action and passes it back into Set when the collect callback redraws the
	/// panel.
	/// </summary>
	private System.Action _action;
	private PlayerData _playerData;
	/// <summary>
	/// This holds the image name of the last requested photo, written when the load starts rather
	/// than when it arrives, so a repeat request for the same player does not start a second load.
	/// </summary>
	private string loadedImageName = string.Empty;
	/// <summary>
	/// CollectRewardAction stores the player id returned by CollectRewardPlayer, and the callback
	/// reads it to open the player-acquired dialog.
	/// </summary>
	private string _strCollectedPlayerId;
	/// <summary>
	/// This is the last texture the load callback accepted. A mainTexture equal to it is treated as
	/// owned by this component and may be destroyed.
	/// </summary>
	private Texture2D _loadedTexture;

	/// <summary>
	/// The layout depends on the global status, not on the argument, which only feeds the title,
	/// bracket and rewards. A status without a case leaves every area as it was. So does
	/// NotInTournament when the data has an id but is not Complete.
	/// </summary>
	public void Set(BracketTournamentData bracketTournamentData, System.Action action)
	{
		_action = action;
		EBracketTournamentStatus status = BracketTournamentStatus.GetBracketTournamentStatus();



		if (TournamentTitleLabel != null)
		{
			// The title is cleared first, so null data or an id missing from the configuration
			// leaves it blank instead of showing an old name.
			TournamentTitleLabel.text = string.Empty;
			if (bracketTournamentData != null)
			{
				BracketTournament bt = AppManager.Instance.Configuration.BracketTournaments.GetByID(bracketTournamentData.BracketTournamentId);
				if (bt != null)
				{
					TournamentTitleLabel.text = bt.Name;
				}
			}
		}

		switch(status)
		{
			case EBracketTournamentStatus.NotInTournament: 
				// With no tournament id, only the join area is shown, with an empty results line.
				if (bracketTournamentData == null || bracketTournamentData.BracketTournamentId == null)
				{
			if (CollectArea != null)
			{
				CollectArea.SetActive(false);
			}
			if (JoinNewTournamentArea != null)
			{
				JoinNewTournamentArea.SetActive(true);
				if (PreviousResultsLabel != null)
				{
					PreviousResultsLabel.text = string.Empty;
				}
				if (JoinNewTournamentLabel != null)
				{
					JoinNewTournamentLabel.text = "JOIN A NEW TOURNAMENT";
				}
			}
			if (GameItemArea != null)
			{
				GameItemArea.SetActive(false);
			}
			if (BracketsArea != null)
			{
				BracketsArea.SetActive(false);
			}
			if (RewardsArea != null)
			{
				RewardsArea.SetActive(false);
			}
				}
				else if (bracketTournamentData.Complete)
				{
			// A finished tournament shows the join area together with the bracket that was played.
			if (CollectArea != null)
			{
				CollectArea.SetActive(false);
			}
			if (JoinNewTournamentArea != null)
			{
				JoinNewTournamentArea.SetActive(true);
				if (PreviousResultsLabel != null)
				{
						// RoundIndex counts the rounds passed. For example, RoundIndex 2 means
						// rounds 1 and 2 were won, so the text says the user lost in the
						// Semi-Finals. Any value of 4 or more reads as an overall win.
						if (bracketTournamentData.RoundIndex >= 4)
						{
							PreviousResultsLabel.text = Strings.GetString("YOU WON THE TOURNAMENT!");
						}
						else if (bracketTournamentData.RoundIndex == 3)
						{
							PreviousResultsLabel.text = Strings.GetString("You lost in the Finals");
						}
						else if (bracketTournamentData.RoundIndex == 2)
						{
							PreviousResultsLabel.text = Strings.GetString("You lost in the Semi-Finals");
						}
						else if (bracketTournamentData.RoundIndex == 1)
						{
							PreviousResultsLabel.text = Strings.GetString("You were eliminated in the 2nd Round");
						}
						else
						{
							PreviousResultsLabel.text = Strings.GetString("You were eliminated in the 1st Round");
						}
				}
				if (JoinNewTournamentLabel != null)
				{
					JoinNewTournamentLabel.text = "JOIN A NEW TOURNAMENT";
				}
			}
			if (GameItemArea != null)
			{
				GameItemArea.SetActive(false);
			}
			if (BracketsArea != null)
			{
				BracketsArea.SetActive(true);
						PopulateBracketRoundVisuals(bracketTournamentData);
			}
			if (RewardsArea != null)
			{
						// The reward stays visible only when the run ended without winning all
						// four rounds. At RoundIndex 4 or more it is hidden.
						if (bracketTournamentData.RoundIndex < 4)
						{
							RewardsArea.SetActive(true);
							PopulateRewardsArea(bracketTournamentData);
						}
						else
						{
							RewardsArea.SetActive(false);
						}
			}
				}
				break;
			// NeedGameCreated and GameInProgress draw the same layout: the game item, bracket and
			// rewards are shown, and the collect and join areas are hidden.
			case EBracketTournamentStatus.NeedGameCreated:
		if (CollectArea != null)
		{
			CollectArea.SetActive(false);
		}
		if (JoinNewTournamentArea != null)
		{
			JoinNewTournamentArea.SetActive(false);
		}
		if (GameItemArea != null)
		{
			GameItemArea.SetActive(true);
					if (gameSinglePlayerTournamentItem != null)
					{
						gameSinglePlayerTournamentItem.Set(null);
					}
		}
		if (BracketsArea != null)
		{
			BracketsArea.SetActive(true);
			PopulateBracketRoundVisuals(bracketTournamentData);
		}
		if (RewardsArea != null)
		{
			RewardsArea.SetActive(true);
					PopulateRewardsArea(bracketTournamentData);
		}
				break;
			case EBracketTournamentStatus.GameInProgress:
		if (CollectArea != null)
		{
			CollectArea.SetActive(false);
		}
		if (JoinNewTournamentArea != null)
		{
			JoinNewTournamentArea.SetActive(false);
		}
		if (GameItemArea != null)
		{
			GameItemArea.SetActive(true);
					if (gameSinglePlayerTournamentItem != null)
					{
						gameSinglePlayerTournamentItem.Set(null);
					}
		}
		if (BracketsArea != null)
		{
			BracketsArea.SetActive(true);
			PopulateBracketRoundVisuals(bracketTournamentData);
		}
		if (RewardsArea != null)
		{
			RewardsArea.SetActive(true);
					PopulateRewardsArea(bracketTournamentData);
				}
				break;
			// A won tournament still waiting for collection shows the collect area alongside the
			// bracket and reward.
			case EBracketTournamentStatus.ReadyToCollectReward:
				if (CollectArea != null)
				{
					CollectArea.SetActive(true);
					if (CollectYouWonLabel != null)
					{
						CollectYouWonLabel.text = Strings.GetString("YOU WON THE TOURNAMENT!");
					}
					if (CollectButtonLabel != null)
					{
						CollectButtonLabel.text = Strings.GetString("COLLECT REWARD");
					}
				}
				if (JoinNewTournamentArea != null)
				{
					JoinNewTournamentArea.SetActive(false);
				}
				if (GameItemArea != null)
				{
					GameItemArea.SetActive(false);
				}
				if (BracketsArea != null)
				{
					BracketsArea.SetActive(true);
					PopulateBracketRoundVisuals(bracketTournamentData);
				}
				if (RewardsArea != null)
				{
					RewardsArea.SetActive(true);
					PopulateRewardsArea(bracketTournamentData);
				}
				break;
		}
	}

	/// <summary>
	/// Round 1 is always filled. Each later round is filled only while RoundIndex is greater than
	/// that round's index. The first round not reached shows question-mark placeholders, or, if the
	/// tournament is Complete, both helmets through SetOpponentHatInUserHatSlot. Every round after
	/// that shows placeholders and an empty opponent label. For example, RoundIndex 1 and Complete
	/// fills rounds 1 and 2, gives round 3 the round-2 and index-2 data, and leaves round 4
	/// unknown.
	/// </summary>
	private void PopulateBracketRoundVisuals(BracketTournamentData btd)
	{
		if (Round1Label != null)
		{
			Round1Label.text = string.Format(Strings.GetString("Round {0}"), 1);
		}
		if (Round2Label != null)
		{
			Round2Label.text = string.Format(Strings.GetString("Round {0}"), 2);
		}
		if (Round3Label != null)
		{
			Round3Label.text = Strings.GetString("Semi-Finals");
		}
		if (Round4Label != null)
		{
			Round4Label.text = Strings.GetString("Finals");
		}
		
		// btd must be non-null here. If Round1Opponent is assigned, round data 0 must also exist,
		// because OpponentName is read from it without a check.
		BracketTournamentRoundData roundData = btd.GetRoundDataFromIndex(0);
		if (UserHelmet1 != null)
		{
			UserHelmet1.SetActive(true);
		}
		if (OpponentHelmet1 != null)
		{
			OpponentHelmet1.SetActive(true);
		}
		if (tsbr1 != null)
		{
			tsbr1.Set(roundData);
		}
		if (Round1Opponent != null)
		{
			Round1Opponent.text = string.Format(Strings.GetString("vs. {0}"), roundData.OpponentName);
		}

		// RoundIndex above 0 means round 1 was won, so round 2 has an opponent to show.
		if (btd.RoundIndex > 0)
		{
			roundData = btd.GetRoundDataFromIndex(1);
			if (UserHelmet2 != null)
			{
				UserHelmet2.SetActive(true);
				// The unknown placeholder is hidden only inside the helmet check, so a missing
				// helmet reference leaves the placeholder as it was.
				if (UserUnknown2 != null)
				{
					UserUnknown2.SetActive(false);
				}
			}
			if (OpponentHelmet2 != null)
			{
				OpponentHelmet2.SetActive(true);
				if (OpponentUnknown2 != null)
				{
					OpponentUnknown2.SetActive(false);
				}
			}
			if (tsbr2 != null)
			{
				tsbr2.Set(roundData);
			}
			if (Round2Opponent != null)
			{
				Round2Opponent.text = string.Format(Strings.GetString("vs. {0}"), roundData.OpponentName);
			}
			if (btd.RoundIndex > 1)
			{
				roundData = btd.GetRoundDataFromIndex(2);
				if (UserHelmet3 != null)
				{
					UserHelmet3.SetActive(true);
					if (UserUnknown3 != null)
					{
						UserUnknown3.SetActive(false);
					}
				}
				if (OpponentHelmet3 != null)
				{
					OpponentHelmet3.SetActive(true);
					if (OpponentUnknown3 != null)
					{
						OpponentUnknown3.SetActive(false);
					}
				}
				if (tsbr3 != null)
				{
					tsbr3.Set(roundData);
				}
				if (Round3Opponent != null)
				{
					Round3Opponent.text = string.Format(Strings.GetString("vs. {0}"), roundData.OpponentName);
				}
				// RoundIndex above 2 means the final was reached, so round 4 is filled from data
				// index 3.
				if (btd.RoundIndex > 2)
				{
					if (UserHelmet4 != null)
					{
						UserHelmet4.SetActive(true);
						if (UserUnknown4 != null)
						{
							UserUnknown4.SetActive(false);
						}
					}
					if (OpponentHelmet4 != null)
					{
						OpponentHelmet4.SetActive(true);
						if (OpponentUnknown4 != null)
						{
							OpponentUnknown4.SetActive(false);
						}
					}
					roundData = btd.GetRoundDataFromIndex(3);
					if (tsbr4 != null)
					{
						tsbr4.Set(roundData);
					}
					if (Round4Opponent != null)
					{
						Round4Opponent.text = string.Format(Strings.GetString("vs. {0}"), roundData.OpponentName);
					}
				}
				else
				{
					// With RoundIndex exactly 2 and Complete, the run ended in the semi-finals,
					// and the final slot is filled from data indices 2 and 3.
					if (btd.Complete)
					{
						BracketTournamentRoundData opponentLastRoundData = btd.GetRoundDataFromIndex(3);
						if (tsbr4 != null)
						{
							tsbr4.SetOpponentHatInUserHatSlot(roundData, opponentLastRoundData);
						}
						if (UserHelmet4 != null)
						{
							UserHelmet4.SetActive(true);
						}
						if (UserUnknown4 != null)
						{
							UserUnknown4.SetActive(false);
						}
						if (OpponentHelmet4 != null)
						{
							OpponentHelmet4.SetActive(true);
						}
						if (OpponentUnknown4 != null)
						{
							OpponentUnknown4.SetActive(false);
						}
					}
					else
					{
						// The final has not been decided, so both sides show unknown placeholders.
						if (UserHelmet4 != null)
						{
							UserHelmet4.SetActive(false);
						}
						if (UserUnknown4 != null)
						{
							UserUnknown4.SetActive(true);
						}
						if (OpponentHelmet4 != null)
						{
							OpponentHelmet4.SetActive(false);
						}
						if (OpponentUnknown4 != null)
						{
							OpponentUnknown4.SetActive(true);
						}
					}
					if (Round4Opponent != null)
					{
						Round4Opponent.text = string.Empty;
					}
				}
			}
			else
			{
				// With RoundIndex exactly 1, the run ended in or is currently in round 2. The
				// semi-final slot gets either the finished pairing or placeholders, and the final
				// is always unknown.
				if (btd.Complete)
				{
					BracketTournamentRoundData opponentLastRoundData = btd.GetRoundDataFromIndex(2);
					if (tsbr3 != null)
					{
						tsbr3.SetOpponentHatInUserHatSlot(roundData, opponentLastRoundData);
					}
					if (UserHelmet3 != null)
					{
						UserHelmet3.SetActive(true);
					}
					if (UserUnknown3 != null)
					{
						UserUnknown3.SetActive(false);
					}
					if (OpponentHelmet3 != null)
					{
						OpponentHelmet3.SetActive(true);
					}
					if (OpponentUnknown3 != null)
					{
						OpponentUnknown3.SetActive(false);
					}
				}
				else
				{
					if (UserHelmet3 != null)
					{
						UserHelmet3.SetActive(false);
					}
					if (UserUnknown3 != null)
					{
						UserUnknown3.SetActive(true);
					}
					if (OpponentHelmet3 != null)
					{
						OpponentHelmet3.SetActive(false);
					}
					if (OpponentUnknown3 != null)
					{
						OpponentUnknown3.SetActive(true);
					}
				}
				if (Round3Opponent != null)
				{
					Round3Opponent.text = string.Empty;
				}
				if (UserHelmet4 != null)
				{
					UserHelmet4.SetActive(false);
				}
				if (UserUnknown4 != null)
				{
					UserUnknown4.SetActive(true);
				}
				if (OpponentHelmet4 != null)
				{
					OpponentHelmet4.SetActive(false);
				}
				if (OpponentUnknown4 != null)
				{
					OpponentUnknown4.SetActive(true);
				}
				if (Round4Opponent != null)
				{
					Round4Opponent.text = string.Empty;
				}
			}
		}
		else
		{
			// With RoundIndex 0, only round 1 has data. Round 2 is filled only when the tournament
			// is Complete, and rounds 3 and 4 always show placeholders.
			if (btd.Complete)
			{
				BracketTournamentRoundData opponentRound2Data = btd.GetRoundDataFromIndex(1);
				if (tsbr2 != null)
				{
					tsbr2.SetOpponentHatInUserHatSlot(roundData, opponentRound2Data);
				}
				if (UserHelmet2 != null)
				{
					UserHelmet2.SetActive(true);
				}
				if (UserUnknown2 != null)
				{
					UserUnknown2.SetActive(false);
				}
				if (OpponentHelmet2 != null)
				{
					OpponentHelmet2.SetActive(true);
				}
				if (OpponentUnknown2 != null)
				{
					OpponentUnknown2.SetActive(false);
				}
			}
			else
			{
				if (UserHelmet2 != null)
				{
					UserHelmet2.SetActive(false);
				}
				if (UserUnknown2 != null)
				{
					UserUnknown2.SetActive(true);
				}
				if (OpponentHelmet2 != null)
				{
					OpponentHelmet2.SetActive(false);
				}
				if (OpponentUnknown2 != null)
				{
					OpponentUnknown2.SetActive(true);
				}
			}
			if (Round2Opponent != null)
			{
				Round2Opponent.text = string.Empty;
			}
			if (UserHelmet3 != null)
			{
				UserHelmet3.SetActive(false);
			}
			if (UserUnknown3 != null)
			{
				UserUnknown3.SetActive(true);
			}
			if (OpponentHelmet3 != null)
			{
				OpponentHelmet3.SetActive(false);
			}
			if (OpponentUnknown3 != null)
			{
				OpponentUnknown3.SetActive(true);
			}
			if (Round3Opponent != null)
			{
				Round3Opponent.text = string.Empty;
			}
			if (UserHelmet4 != null)
			{
				UserHelmet4.SetActive(false);
			}
			if (UserUnknown4 != null)
			{
				UserUnknown4.SetActive(true);
			}
			if (OpponentHelmet4 != null)
			{
				OpponentHelmet4.SetActive(false);
			}
			if (OpponentUnknown4 != null)
			{
				OpponentUnknown4.SetActive(true);
			}
			if (Round4Opponent != null)
			{
				Round4Opponent.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// btd must be non-null. Difficulty is the tournament's opponent division rank minus the user's
	/// division rank. For example, opponents at 5 and a user at 3 give 2, which reads ULTRA HARD. A
	/// value of 1 is HARD, 0 is MEDIUM, -1 is EASY, and -2 or lower is SUPER EASY.
	/// </summary>
	private void PopulateRewardsArea(BracketTournamentData btd)
	{
		if (RewardsDescriptionLabel != null)
		{
			RewardsDescriptionLabel.text = Strings.GetString("WIN ALL FOUR ROUNDS TO EARN THIS REWARD!");
		}
		if (DifficultyTitleLabel != null)
		{
			DifficultyTitleLabel.text = Strings.GetString("DIFFICULTY:");
		}
		BracketTournament bt = AppManager.Instance.Configuration.BracketTournaments.GetByID(btd.BracketTournamentId);
		int diff;
		string rewardPlayerId;
		if (bt != null)
		{
			diff = bt.DivisionRankIDOpponents - AppManager.Instance.UserData.UserProgressionData.DivisionRank;
			rewardPlayerId = bt.GetRewardPlayerIDForTournamentWhoIsNotCurrentlyOnUsersRoster();
		}
		else
		{
			// These fixed values are used when the tournament id is not found in the
			// configuration. A diff of 2 shows ULTRA HARD.
			diff = 2;
			rewardPlayerId = "2";
		}

		bool superEasy = false;
		bool easy = false;
		bool medium = false;
		bool hard = false;
		bool superHard = false;

		// Exactly one flag ends up true, so exactly one difficulty icon is active and the label
		// always gets a text.
		if (diff > 1)
		{
			superHard = true;
		}
		else if (diff == 1)
		{
			hard = true;
		}
		else if (diff == 0)
		{
			medium = true;
		}
		else if (diff == -1)
		{
			easy = true;
		}
		else
		{
			superEasy = true;
		}

		if (SuperHardIcon != null)
		{
			SuperHardIcon.SetActive(superHard);
		}
		if (HardIcon != null)
		{
			HardIcon.SetActive(hard);
		}
		if (MediumIcon != null)
		{
			MediumIcon.SetActive(medium);
		}
		if (EasyIcon != null)
		{
			EasyIcon.SetActive(easy);
		}
		if (SuperEasyIcon != null)
		{
			SuperEasyIcon.SetActive(superEasy);
		}
		if (DifficultyLabel != null)
		{
			if (superHard)
			{
				DifficultyLabel.text = Strings.GetString("ULTRA HARD");
			}
			else if (hard)
			{
				DifficultyLabel.text = Strings.GetString("HARD");
			}
			else if (medium)
			{
				DifficultyLabel.text = Strings.GetString("MEDIUM");
			}
			else if (easy)
			{
				DifficultyLabel.text = Strings.GetString("EASY");
			}
			else if (superEasy)
			{
				DifficultyLabel.text = Strings.GetString("SUPER EASY");
			}
		}
		if (RewardLabel != null)
		{
			RewardLabel.text = Strings.GetString("REWARD:");
		}
		// If the reward id matches no player, PlayerItem and NameLabel keep their previous
		// content, and UpdateRewardsImage does nothing.
		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(rewardPlayerId);
		if (playerData != null && PlayerItem != null)
		{
			PlayerItem.Set(playerData.ID, EPlayerPosition.None);
		}
		UpdateRewardsImage(playerData);

		if (NameLabel != null && playerData != null)
		{
			string s = Strings.GetString("{0} {1} ({2})");
			// The first and last names are uppercased and followed by the position abbreviation,
			// inside a localized format string.
			NameLabel.text = string.Format(s, playerData.Firstname.ToUpper(), playerData.Lastname.ToUpper(), PlayerPositions.Abbr(playerData.PlayerPosition));
		}

	}
	
	/// <summary>
	/// The texture is destroyed only if this component loaded it, which is when it is the texture
	/// received by the load callback. A texture assigned in the scene is left alone.
	/// </summary>
	private void OnDestroy()
	{
		if (PlayerPhotoTexture != null && PlayerPhotoTexture.mainTexture && PlayerPhotoTexture.mainTexture == _loadedTexture)
		{
			// The second argument lets Unity destroy the object even if it is an asset.
			DestroyImmediate(PlayerPhotoTexture.mainTexture, true);
		}
	}

	/// <summary>
	/// A new load starts only when the player's image name differs from the last one requested. The
	/// photo object stays hidden until the callback delivers a texture. The coroutine is hosted on
	/// AppManager, so it is not stopped by disabling or destroying this component.
	/// </summary>
	private void UpdateRewardsImage(PlayerData playerData)
	{
		if (playerData != null && PlayerPhotoTexture != null)
		{
			if (string.IsNullOrEmpty(loadedImageName) || !loadedImageName.Equals(playerData.ImageName()))
			{
				PlayerPhotoTexture.gameObject.SetActive(false);
				if (PlayerPhotoTexture != null && PlayerPhotoTexture.mainTexture && PlayerPhotoTexture.mainTexture == _loadedTexture)
				{
					// The previous texture is destroyed only if this component loaded it.
					// Object.Destroy takes effect at the end of the frame.
					Object.Destroy(PlayerPhotoTexture.mainTexture);
				}
				_playerData = playerData;
				AppManager.Instance.StartCoroutine( ImageLoader.LoadPlayerImage(playerData, ImageLoadCallback) );
				loadedImageName = playerData.ImageName();
			}
		}
	}
	
	/// <summary>
	/// Only a texture whose name matches the most recently requested player is shown. For example,
	/// if A is requested, then B, and A arrives last, A's name does not match _playerData, so it is
	/// ignored.
	/// </summary>
	private void ImageLoadCallback(Texture2D texture, string imageName)
	{
		if (PlayerPhotoTexture != null && imageName.Equals(_playerData.ImageName()))
		{
			PlayerPhotoTexture.mainTexture = texture;
			_loadedTexture = texture;
			PlayerPhotoTexture.gameObject.SetActive(true);
		}
	}

	public void OnEnable()
	{

	}

	/// <summary>
	/// This uses the round at the current RoundIndex of the global user data. A GameID of "-1"
	/// starts a tournament game directly. Any other id loads the game if the local game list has
	/// it; otherwise the network progress popup is shown and the game is started.
	/// </summary>
	public void GameButtonAction()
	{
		EBracketTournamentStatus status = BracketTournamentStatus.GetBracketTournamentStatus();

		switch(status)
		{
		case EBracketTournamentStatus.NotInTournament:
			break;
		
		case EBracketTournamentStatus.NeedGameCreated:
		case EBracketTournamentStatus.GameInProgress:
			
			BracketTournamentRoundData roundData = AppManager.Instance.UserData.BracketTournamentData.GetRoundDataFromIndex(AppManager.Instance.UserData.BracketTournamentData.RoundIndex);
			if (roundData != null)
			{
						if (roundData.GameID != "-1")
						{
							GameMetaData gmd = AppManager.Instance.UserData.GameList.Get(roundData.GameID);
							if (gmd != null)
							{
								ShellManager.Instance.LoadGameForGameplay(gmd);
							}
							else
							{
								NetworkPopupsManager.Instance.ShowNetworkProgress();
								ShellManager.Instance.StartBracketTournamentGame(roundData);
							}
						}
						else
						{
							ShellManager.Instance.StartBracketTournamentGame(roundData);
						}
			}
			break;

		case EBracketTournamentStatus.ReadyToCollectReward:
			break;

		}
	}
	
	/// <summary>
	/// The returned player id is kept for the callback, which needs it for the acquired dialog.
	/// </summary>
	public void CollectRewardAction()
	{
		_strCollectedPlayerId = AppManager.Instance.UserData.BracketTournamentData.CollectRewardPlayer(BracketTournamentRewardCollectedCallback);
	}
	
	/// <summary>
	/// On success the menus are refreshed and the acquired player is shown. Either way, the panel
	/// is redrawn from the current global data with the stored action.
	/// </summary>
	private void BracketTournamentRewardCollectedCallback(bool bSuccess)
	{
		if (bSuccess)
		{
			ShellManager.Instance.UpdateMenusAfterPlayerBought();
			ShellManager.Instance.ShowDialogPlayerAcquired(_strCollectedPlayerId, null);
		}
		
		Set(AppManager.Instance.UserData.BracketTournamentData, _action);
	}
	
	/// <summary>
	/// Marks the post-tournament menu as dismissed and saves only the BracketTournamentData
	/// attribute, with no callback, before refreshing the compete tournaments menu.
	/// </summary>
	public void ForceJoinTournamentMenu()
	{
		AppManager.Instance.UserData.BracketTournamentData.PostTourneyMenuDismissed = true;
		
		Persistence.User.SetAttributes(AppManager.Instance.UserData, new List<string> {"BracketTournamentData"}, null);
		
		ShellManager.Instance.RefreshCompeteTournamentsMenu();
	}
}
