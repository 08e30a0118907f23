/*
 * Keeps the user's list of current sets and regenerates it from configuration. Each refresh first
 * drops sets whose timer has ended. It then adds predefined sets whose team-rating band contains
 * the roster's average rating, and random dynamic sets up to the configured maximum, built from
 * players of exact overall ratings. Claiming a completed set removes it, hands over the reward
 * player, takes the three required players off the inactive list and refreshes again. The set,
 * roster and inactive-player attributes are then saved through GameActions.StoreActions with the
 * caller's callback.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using DataContracts;
using GameServer;
using UnityEngine;

/// <summary>
/// Class that stores extra data that is sent to the server with the UserData.
/// </summary>
[Serializable]
[XmlType("UserSetsData")]
public class UserSetsData : Serializable<UserSetsData>
{
	#region Data Members

	/// <summary>
	/// Serialized as repeated UserSet elements directly under UserSetsData. The methods below match
	/// entries by reference, so callers must pass the same instances they read from this list.
	/// </summary>
	[XmlElement("UserSet")]
	public List<UserSet> UserSets = new List<UserSet>();

	#endregion

	#region User Set Methods

	public void RefreshAllSets(Action callback)
	{		
		bool refreshed = false;

		refreshed = RefreshPredefinedUserSets();
		// The dynamic refresh is on the left of || so it always runs. With the operands swapped, a
		// predefined refresh that returned true would short-circuit it, and no dynamic sets would
		// be added.
		refreshed = RefreshDynamicUserSets() || refreshed;

		// Only newly added sets trigger a server save; removing elapsed sets alone falls through
		// to the immediate callback.
		if (refreshed)
		{
			SaveUserSetsDataToServer(callback);
		}
		else
		{
			callback();
		}
	}

	/// <summary>
	/// Swaps the completed playerID in for the user, and force updates the UserData and UserSetsData to the server.
	/// </summary>
	public string ClaimReward(UserSet thisSet, Action callback, out ERosterPositionType replacedPos)
	{
		// Returns null unless thisSet is in UserSets and all three of its required players are
		// owned and inactive. When a player ID is returned, the set has already been removed from
		// the list.
		string playerID = GiveRewardForCompletedSet(thisSet);

		bool playerFound = !String.IsNullOrEmpty(playerID);

		// Left at Inactive when no reward is granted, so the out value is assigned on every path.
		replacedPos = ERosterPositionType.Inactive;
		
		if (playerFound)
		{
			// Reward gets automatically entered into an active position, so that we make room to remove the three collected ones.
			AppManager.Instance.UserData.AddNewlyAcquiredPlayerToTeam(playerID, out replacedPos);

			// List.Remove deletes only the first matching ID and does nothing if the ID is absent.
			AppManager.Instance.UserData.InactivePlayers.PlayerIds.Remove(thisSet.RequiredPlayer1ID);
			AppManager.Instance.UserData.InactivePlayers.PlayerIds.Remove(thisSet.RequiredPlayer2ID);
			AppManager.Instance.UserData.InactivePlayers.PlayerIds.Remove(thisSet.RequiredPlayer3ID);

			// Refreshing here can fill the slot freed by the claimed set before the save below
			// runs.
			RefreshPredefinedUserSets();
			RefreshDynamicUserSets();

			SaveUserSetsDataToServer(callback);
		}
		return playerID;
	}

	public void RefreshRequirementsForThisUserSet(UserSet thisSet, Action callback)
	{
		bool refreshed = false;
		
		// The desired player's overall rating selects the configuration entry: a DynamicSetDetail
		// whose DesiredPlayerLevel equals it exactly. If no player data or no matching detail is
		// found, the set is left unchanged and only the callback runs.
		PlayerData playerData = AppManager.Instance.PlayerDataList.getByID(thisSet.DesiredPlayerID);
		
		if(playerData != null) {
			PredefinedSetDetail predefinedSetDetail = GenerateRequirementsForDesiredPlayerRating(playerData.OverallRating);
			
			if (predefinedSetDetail != null)
			{
				// The generator also chose a reward player, but that player only had to exist for
				// a detail to be returned. The set keeps its own desired player, and
				// ModifyRequirementsInUserSet does not copy this field in any case.
				predefinedSetDetail.DesiredPlayerID = thisSet.DesiredPlayerID;
				
				ModifyRequirementsInUserSet(thisSet, predefinedSetDetail, thisSet.SetsType);
				
				refreshed = true;
			}
		}
		
		if (refreshed)
		{
			SaveUserSetsDataToServer(callback);
		}
		else
		{
			callback();
		}
	}

	void SaveRosterComplete(ResponseStatus status)
	{
		
	}
	
	void ShowRewardPopup(string playerId)
	{
		
	}

	#endregion

	#region Private Methods

	private bool RefreshPredefinedUserSets()
	{
		bool newSetsGenerated = false;
		
		RemoveElapsedSets();
		
			float teamRating = AppManager.Instance.UserData.RosterData.GetAverageRatingForRoster();
			
			SetsData setsData = AppManager.Instance.Configuration.Sets;
			
			if (setsData != null)
			{
				PredefinedSet[] playerSets = setsData.PredefinedSetItems;
				
				if (playerSets != null)
				{
					for(int i = 0; i < playerSets.Length; i++) {
						
						// The band includes its minimum and excludes its maximum: an average of
						// 72.5 fits a band of 70 to 75 but not one of 65 to 72.5.
						if (teamRating >= playerSets[i].RequiredAverageTeamRatingMin && teamRating < playerSets[i].RequiredAverageTeamRatingMax)
						{
							// A null lookup means the ID is not a franchise player. All four IDs
							// must pass for the set to be offered.
							bool isDesiredPlayerNotAFranchisePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerSets[i].SetDetail.DesiredPlayerID) == null;
							bool isRequiredPlayer1NotAFranchisePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerSets[i].SetDetail.RequiredPlayer1ID) == null;
							bool isRequiredPlayer2NotAFranchisePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerSets[i].SetDetail.RequiredPlayer2ID) == null;
							bool isRequiredPlayer3NotAFranchisePlayer = AppManager.Instance.Configuration.FranchisePlayers.GetByID(playerSets[i].SetDetail.RequiredPlayer3ID) == null;
							
							bool userCanParticipateInThisSet = isDesiredPlayerNotAFranchisePlayer && isRequiredPlayer1NotAFranchisePlayer && isRequiredPlayer2NotAFranchisePlayer && isRequiredPlayer3NotAFranchisePlayer;
							
							// Ensures inactive players can still complete the set
							if (!IsDesiredPlayerInActiveUserSets(playerSets[i].SetDetail.DesiredPlayerID) &&
								!AppManager.Instance.UserData.IsPlayerOwned(playerSets[i].SetDetail.DesiredPlayerID) &&
								userCanParticipateInThisSet)
							{
								CreateNewSet(playerSets[i].SetDetail, UserSetsType.Predefined);
								
								newSetsGenerated = true;
							}
						}
					}
				}
			}
		
		return newSetsGenerated;
	}
	
	private bool RefreshDynamicUserSets()
	{
		bool newSetsGenerated = false;

		RemoveElapsedSets();
			
		float teamRating = AppManager.Instance.UserData.RosterData.GetAverageRatingForRoster();
			
		// The number of attempts is the free DynamicRandom capacity: a maximum of 3 with 1 current
		// set gives 2 attempts. A failed attempt adds nothing and is not retried, and a count at
		// or above the maximum skips the loop.
		for (int i = (AppManager.Instance.Configuration.Sets.MaxRandomUserSets - ActiveDynamicRandomUserSets); i > 0; i--)
		{
			PredefinedSetDetail predefinedSetDetail = GenerateRandomRequirementsForTeamRating(teamRating);

			if (predefinedSetDetail != null)
			{
				CreateNewSet(predefinedSetDetail, UserSetsType.DynamicRandom);

				newSetsGenerated = true;
			}
		}

		for (int i = (AppManager.Instance.Configuration.Sets.MaxFavouriteUserSets - ActiveDynamicFavouriteUserSets); i > 0; i--)
		{
		}

		return newSetsGenerated;
	}
	
	private void SaveUserSetsDataToServer(Action callback)
	{
		// Names the three user attributes written by the save: the set list, plus the roster and
		// inactive list that ClaimReward changes.
		List<string> modifiedData = new List<string>();
		modifiedData.Add("ActiveSetsData");
		modifiedData.Add("RosterData");
		modifiedData.Add("InactivePlayers");
	 
		GameActions.StoreActions.SaveAttributes(null, modifiedData, callback);
	}

	/// <summary>
	/// Copies the four IDs, the duration and the refresh cost from the detail, and stamps StartTime
	/// with AppManager's current time so the timer starts at creation. IsDynamic is true for every
	/// type except Predefined.
	/// </summary>
	private void CreateNewSet(PredefinedSetDetail predefinedSetDetail, UserSetsType setType)
	{
		UserSet newSet = new UserSet();

		newSet.DesiredPlayerID = predefinedSetDetail.DesiredPlayerID;
		newSet.RequiredPlayer1ID = predefinedSetDetail.RequiredPlayer1ID;
		newSet.RequiredPlayer2ID = predefinedSetDetail.RequiredPlayer2ID;
		newSet.RequiredPlayer3ID = predefinedSetDetail.RequiredPlayer3ID;

		newSet.DurationInDays = predefinedSetDetail.DurationInDays;
		newSet.RefreshCost = predefinedSetDetail.RefreshCost;

		newSet.IsDynamic = setType != UserSetsType.Predefined;
		newSet.SetsType = setType;
		newSet.StartTime = AppManager.Instance.CurrentDateTime();

		UserSets.Add(newSet);
	}

	/// <summary>
	/// Finds oldSet by reference, rewrites its requirements, duration, cost and type, and restarts
	/// its timer. DesiredPlayerID is kept, and a set that is not in the list is left untouched.
	/// </summary>
	private void ModifyRequirementsInUserSet(UserSet oldSet, PredefinedSetDetail modifiedSetDetail, UserSetsType setType)
	{
		foreach (UserSet set in UserSets)
		{
			if (set == oldSet)
			{
				set.RequiredPlayer1ID = modifiedSetDetail.RequiredPlayer1ID;
				set.RequiredPlayer2ID = modifiedSetDetail.RequiredPlayer2ID;
				set.RequiredPlayer3ID = modifiedSetDetail.RequiredPlayer3ID;

				set.DurationInDays = modifiedSetDetail.DurationInDays;
				set.RefreshCost = modifiedSetDetail.RefreshCost;

				set.IsDynamic = setType != UserSetsType.Predefined;
				set.SetsType = setType;
				set.StartTime = AppManager.Instance.CurrentDateTime();
				break;
			}
		}
	}

	// Picks one of the dynamic sets that can be generated for the current user rating, then randomly selects a desiredPlayer and requiredPlayers from its available range
	private PredefinedSetDetail GenerateRandomRequirementsForTeamRating(float averageTeamRating)
	{
		SetsData setsData = AppManager.Instance.Configuration.Sets;
		if (setsData != null)
		{
			DynamicSet[] dynamicSets = setsData.DynamicSetItems;

			foreach (DynamicSet dynamicSet in dynamicSets)
			{
				// Dynamic sets are tried in configuration order. Within each set whose [min, max)
				// band holds the rating, one detail is picked at random and tried once. If that
				// detail fails, the next matching set is tried, and null is returned when none
				// succeed.
				if (averageTeamRating >= dynamicSet.RequiredAverageTeamRatingMin && averageTeamRating < dynamicSet.RequiredAverageTeamRatingMax)
				{
					// Find a set detail that is within our level range
					DynamicSetDetail[]setDetails = dynamicSet.SetDetails;
					int setDetailIndex = UnityEngine.Random.Range(0, setDetails.Length);

					PredefinedSetDetail randomSetDetail = new PredefinedSetDetail();

					string[] requiredPlayerIDs = GenerateRandomRequiredPlayersWithRating(setDetails[setDetailIndex].RequiredPlayer1MinLevel,
																						 setDetails[setDetailIndex].RequiredPlayer2MinLevel,
					                                                                     setDetails[setDetailIndex].RequiredPlayer3MinLevel,
					                                                                     dynamicSet.ChanceToIncludeInactivePlayer,
																						 dynamicSet.ChanceToIncludeActivePlayer);

					// The required-player generator returns three empty strings when fewer than
					// three unowned candidates exist, so this check rejects that case.
					if (requiredPlayerIDs.Length == 3 && !String.IsNullOrEmpty(requiredPlayerIDs[0])
													&& !String.IsNullOrEmpty(requiredPlayerIDs[1])
													&& !String.IsNullOrEmpty(requiredPlayerIDs[2]))
					{
						// The reward must be at the detail's exact level and must differ from the
						// three required players.
						randomSetDetail.DesiredPlayerID = GenerateRandomRewardPlayerWithRatingExcludingRequirements(setDetails[setDetailIndex].DesiredPlayerLevel, requiredPlayerIDs);
						randomSetDetail.RequiredPlayer1ID = requiredPlayerIDs[0];
						randomSetDetail.RequiredPlayer2ID = requiredPlayerIDs[1];
						randomSetDetail.RequiredPlayer3ID = requiredPlayerIDs[2];
						randomSetDetail.DurationInDays = setDetails[setDetailIndex].DurationInDays;
						randomSetDetail.RefreshCost = setDetails[setDetailIndex].RefreshCost;

						if (!String.IsNullOrEmpty(randomSetDetail.DesiredPlayerID))
						{
							return randomSetDetail;
						}
					}
				}
			}
		}

		Debug.Log("Could not generate required players for this User");
		return null;
	}
	
	/// <summary>
	/// Unlike the random version, this ignores team-rating bands and scans every detail of every
	/// dynamic set. It returns the first detail whose desired level equals the given rating and for
	/// which both requirements and a reward can be generated.
	/// </summary>
	private PredefinedSetDetail GenerateRequirementsForDesiredPlayerRating(float desiredPlayerRating)
	{
		SetsData setsData = AppManager.Instance.Configuration.Sets;
		if (setsData != null)
		{
			DynamicSet[] dynamicSets = setsData.DynamicSetItems;
			
			foreach (DynamicSet dynamicSet in dynamicSets)
			{
				// Find a set detail that is within our level range
				DynamicSetDetail[] setDetails = dynamicSet.SetDetails;
				
				if (setDetails != null)
				{
					foreach (DynamicSetDetail setDetail in setDetails)
					{
						if (setDetail.DesiredPlayerLevel == desiredPlayerRating)
						{
							PredefinedSetDetail randomSetDetail = new PredefinedSetDetail();
		
							string[] requiredPlayerIDs = GenerateRandomRequiredPlayersWithRating(setDetail.RequiredPlayer1MinLevel,setDetail.RequiredPlayer2MinLevel,setDetail.RequiredPlayer3MinLevel,dynamicSet.ChanceToIncludeInactivePlayer,dynamicSet.ChanceToIncludeActivePlayer);
		
							if (requiredPlayerIDs.Length == 3 && !String.IsNullOrEmpty(requiredPlayerIDs[0]) && !String.IsNullOrEmpty(requiredPlayerIDs[1]) && !String.IsNullOrEmpty(requiredPlayerIDs[2]))
							{
								randomSetDetail.DesiredPlayerID = GenerateRandomRewardPlayerWithRatingExcludingRequirements(setDetail.DesiredPlayerLevel, requiredPlayerIDs);
								randomSetDetail.RequiredPlayer1ID = requiredPlayerIDs[0];
								randomSetDetail.RequiredPlayer2ID = requiredPlayerIDs[1];
								randomSetDetail.RequiredPlayer3ID = requiredPlayerIDs[2];
								randomSetDetail.DurationInDays = setDetail.DurationInDays;
								randomSetDetail.RefreshCost = setDetail.RefreshCost;
			
								if (!String.IsNullOrEmpty(randomSetDetail.DesiredPlayerID))
								{
									return randomSetDetail;
								}
							}
						}
					}
				}
			}
		}
		
		Debug.Log("Could not generate required players for this User");
		return null;
	}
	
	/// <summary>
	/// Candidates must be active in player data, not prime, not franchise players, not already the
	/// reward of any current set, not owned (IsPlayerOwned is called with true), not one of the
	/// three required IDs, and exactly at the given rating. Returns null when none qualify.
	/// </summary>
	private string GenerateRandomRewardPlayerWithRatingExcludingRequirements(float rating, string[] reqPlayerIDs)
	{
		string desiredPlayerID = null;
		
		PlayerData[] playerData = AppManager.Instance.PlayerDataList.Players;
		
		List<PlayerData> availablePlayers = new List<PlayerData>();
		
		foreach (PlayerData player in playerData)
		{
			if (player.Active && !player.PrimePlayer &&
				AppManager.Instance.Configuration.FranchisePlayers.GetByID(player.ID) == null &&
				!IsDesiredPlayerInActiveUserSets(player.ID) &&
				!AppManager.Instance.UserData.IsPlayerOwned(player.ID, true) &&
				player.ID != reqPlayerIDs[0] && player.ID != reqPlayerIDs[1] && player.ID != reqPlayerIDs[2] &&
				player.OverallRating == rating &&
				!availablePlayers.Contains(player))
			{
				availablePlayers.Add(player);
			}
		}
		
		if (availablePlayers.Count > 0)
		{
			int playerDataIndex = UnityEngine.Random.Range(0,availablePlayers.Count);
			desiredPlayerID = availablePlayers[playerDataIndex].ID;
		}
		return desiredPlayerID;
	}
	
	/// <summary>
	/// Returns either three distinct IDs or three empty strings. Candidates matching any of the
	/// three ratings are split into roster players, inactive-list players and unowned players.
	/// Slots are not tied to ratings, so all three may share one rating.
	/// </summary>
	private string[] GenerateRandomRequiredPlayersWithRating(float rating1, float rating2, float rating3, float chanceToIncludeInactivePlayer, float chanceToIncludeActivePlayer)
	{
		string[] requiredPlayerIDs = new string[] {string.Empty, string.Empty, string.Empty};

		PlayerData[] playerData = AppManager.Instance.PlayerDataList.Players;

		List<PlayerData> availablePlayers = new List<PlayerData>();
		List<PlayerData> ownedInactivePlayers = new List<PlayerData>();
		List<PlayerData> ownedActivePlayers = new List<PlayerData>();

		List<string> inactivePlayers = AppManager.Instance.UserData.InactivePlayers.PlayerIds;

		foreach (PlayerData player in playerData)
		{
			if (player.Active && !player.PrimePlayer &&
				AppManager.Instance.Configuration.FranchisePlayers.GetByID(player.ID) == null &&
				(player.OverallRating == rating1 || player.OverallRating == rating2 || player.OverallRating == rating3) &&
				!availablePlayers.Contains(player))
			{
				// Roster membership is checked before the inactive list, so an ID that appears in
				// both goes to the active pool.
				if (AppManager.Instance.UserData.RosterData.Contains(player.ID))
				{
					ownedActivePlayers.Add(player);
				}
				else if (inactivePlayers.Contains(player.ID))
				{
					ownedInactivePlayers.Add(player);
				}
				else
				{
					availablePlayers.Add(player);
				}
			}
		}

		// cover edge case where a user has a lot of rating and stats for their players and we don't have enough to satisfy the required three
		if (availablePlayers.Count >= 3)
		{
			// Each slot first rolls for an owned active player, then for an owned inactive one,
			// and otherwise takes an unowned one. With chanceToIncludeActivePlayer at 0.25, a roll
			// of 0.1 takes a roster player while 0.4 falls through; a chance of 0 never selects
			// that pool.
			for (int j = 0; j < 3; j++)
			{
				float randomChanceForActivePlayer = UnityEngine.Random.Range(0f, 1f);
				float randomChanceForInactivePlayer = UnityEngine.Random.Range(0f, 1f);

				if (ownedActivePlayers.Count > 0 && randomChanceForActivePlayer < chanceToIncludeActivePlayer)
				{
					int activeIndex = UnityEngine.Random.Range(0, ownedActivePlayers.Count);

					requiredPlayerIDs[j] = ownedActivePlayers[activeIndex].ID;

					// Removing the chosen entry keeps the three slots distinct. The unowned pool
					// starts with at least three players and loses at most one per slot, so the
					// last branch always has a player to take.
					ownedActivePlayers.RemoveAt(activeIndex);
				}
				else if (ownedInactivePlayers.Count > 0 && randomChanceForInactivePlayer < chanceToIncludeInactivePlayer)
				{
					int inactiveIndex = UnityEngine.Random.Range(0, ownedInactivePlayers.Count);
					
					requiredPlayerIDs[j] = ownedInactivePlayers[inactiveIndex].ID;

					ownedInactivePlayers.RemoveAt(inactiveIndex);
				}
				else
				{
					int availableIndex = UnityEngine.Random.Range(0, availablePlayers.Count);

					requiredPlayerIDs[j] = availablePlayers[availableIndex].ID;

					availablePlayers.RemoveAt(availableIndex);
				}
			}
		}

		return requiredPlayerIDs;
	}

	/// <summary>
	/// Matches the set by reference and grants the reward only if the set is complete. The set is
	/// removed after the loop, since removing it during the foreach would throw.
	/// </summary>
	private string GiveRewardForCompletedSet(UserSet completedSet)
	{
		string desiredPlayerID = null;

		foreach (UserSet set in UserSets)
		{
			if (set == completedSet)
			{
				if (set.IsSetComplete())
				{
					desiredPlayerID = set.DesiredPlayerID;
				}
			}
		}

		if (!String.IsNullOrEmpty(desiredPlayerID))
		{
			UserSets.Remove(completedSet);
		}

		return desiredPlayerID;
	}

	/// <summary>
	/// Elapsed sets are collected first and removed in a second pass, because changing UserSets
	/// inside a foreach over it would throw.
	/// </summary>
	private bool RemoveElapsedSets()
	{
		bool removedSets = false;

		List<UserSet> elapsedSets = new List<UserSet>();

		foreach (UserSet set in UserSets)
		{
			if (set.IsSetTimerOver())
			{
				elapsedSets.Add(set);
				removedSets = true;
			}
		}

		foreach (UserSet set in elapsedSets)
		{
			UserSets.Remove(set);
		}

		return removedSets;
	}

	/// <summary>
	/// Checks only reward IDs, not required IDs. A null playerId matches any set whose
	/// DesiredPlayerID is null.
	/// </summary>
	private bool IsDesiredPlayerInActiveUserSets(string playerId)
	{
		bool isInActiveSet = false;

		foreach (UserSet set in UserSets)
		{
			if (playerId == set.DesiredPlayerID)
			{
				isInActiveSet = true;
				break;
			}
		}

		return isInActiveSet;
	}

	private int ActiveDynamicRandomUserSets
	{
		get 
		{
			int count = 0;

			foreach (UserSet set in UserSets)
			{
				if (set.SetsType == UserSetsType.DynamicRandom)
					count++;
			}
			return count;
		}
	}

	private int ActiveDynamicFavouriteUserSets
	{
		get 
		{
			int count = 0;
		
			foreach (UserSet set in UserSets)
			{
				if (set.SetsType == UserSetsType.DynamicFavourite)
					count++;
			}
			return count;
		}
	}
		
	#endregion
}
