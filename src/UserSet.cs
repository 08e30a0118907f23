/*
 * Describes one collection challenge: a reward player plus three required player IDs, serialized
 * as XML attributes, with StartTime as an element. Its checks ask AppManager.Instance.UserData
 * whether each required player is owned and whether it is on the inactive list. Its timer compares
 * AppManager's current time with StartTime plus DurationInDays. A set counts as complete only when
 * all three required players are both owned and inactive.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Class that stores extra data that is sent to the server with the UserData.
/// </summary>
[Serializable]
[XmlType("UserSet")]
public class UserSet : Serializable<UserSet>
{
	#region Properties

	[XmlAttribute("DesiredPlayerID")]
	public string DesiredPlayerID { get; set; }

	[XmlAttribute("RequiredPlayer1ID")]
	public string RequiredPlayer1ID { get; set; }

	[XmlAttribute("RequiredPlayer2ID")]
	public string RequiredPlayer2ID { get; set; }

	[XmlAttribute("RequiredPlayer3ID")]
	public string RequiredPlayer3ID { get; set; }

	/// <summary>
	/// Set when the set is created or its requirements are rerolled. Together with DurationInDays
	/// it fixes the end time: for example, a start at noon with a duration of 1.5 days ends at
	/// midnight two days later.
	/// </summary>
	[XmlElement("StartTime")]
	public DateTime StartTime = new DateTime();
	
	[XmlAttribute("DurationInDays")]
	public double DurationInDays { get; set; }

	[XmlAttribute("RefreshCost")]
	public int RefreshCost { get; set; }
	
	[XmlAttribute("IsDynamic")]
	public bool IsDynamic { get; set; }

	[XmlAttribute("SetsType")]
	public UserSetsType SetsType { get; set; }
	
	#endregion
	
	public void Refresh()
	{
	}
	
	public bool IsSetTimerOver()
	{
		return !IsTimerRunning();
	}
	
	/// <summary>
	/// A player can be traded when it is owned and on the inactive list. The
	/// CollectedPlayerNButActive properties below cover the other owned case, so for an owned
	/// player exactly one of each pair is true.
	/// </summary>
	public bool CanTradePlayer1
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer1ID)
				&&AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer1ID);
		}
	}
	
	public bool CanTradePlayer2
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer2ID)
				&&AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer2ID);
		}
	}
	
	public bool CanTradePlayer3
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer3ID)
				&&AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer3ID);
		}
	}

	public bool CollectedPlayer1ButActive
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer1ID)
				&&!AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer1ID);
		}
	}
	
	public bool CollectedPlayer2ButActive
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer2ID)
				&&!AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer2ID);
		}
	}
	
	public bool CollectedPlayer3ButActive
	{
		get { 
			return AppManager.Instance.UserData.IsPlayerOwned(RequiredPlayer3ID)
				&&!AppManager.Instance.UserData.IsPlayerInactive(RequiredPlayer3ID);
		}
	}

	/// <summary>
	/// The span is negative once the end has passed; how that span is shown as text is left to
	/// Helpers.StringUtils.
	/// </summary>
	public string GetRemainingTime()
	{
		DateTime currentTime = AppManager.Instance.CurrentDateTime();
		
		TimeSpan remainingTime = StartTime.AddDays(DurationInDays) - currentTime;

		return Helpers.StringUtils.GetTimeRemainingLabel(remainingTime);
	}
	
	public bool IsSetComplete()
	{
		return CanTradePlayer1 && 
				CanTradePlayer2 && 
				CanTradePlayer3;
	}
	
	#region Private
	
	private bool DoesSetContainAFranchisePlayer()
	{
		bool containsFranchisePlayer = false;
		
		FranchisePlayer[] franchisePlayers = AppManager.Instance.Configuration.FranchisePlayers.Items;
		
		if (franchisePlayers != null)
		{
			for (int i = 0; i < franchisePlayers.Length; i++)
			{
				// A match on any of the four IDs against a configured franchise player ends the
				// scan.
				if (franchisePlayers[i].ID == this.DesiredPlayerID ||
				    franchisePlayers[i].ID == this.RequiredPlayer1ID ||
				    franchisePlayers[i].ID == this.RequiredPlayer2ID ||
				    franchisePlayers[i].ID == this.RequiredPlayer3ID)
				{
					containsFranchisePlayer = true;
					break;
				}
			}
		}
		
		return containsFranchisePlayer;
	}
	
	private bool IsDesiredPlayerAlreadyOwned()
	{
		return AppManager.Instance.UserData.IsPlayerOwned(this.DesiredPlayerID);
	}
	

	private bool IsTimerRunning()
	{
		// CompareTo returns zero or less while now is at or before the end. So the timer still
		// counts as running at the exact end instant, and IsSetTimerOver becomes true only after
		// it.
		int nowComparedToEnd = AppManager.Instance.CurrentDateTime().CompareTo(StartTime.AddDays(DurationInDays));
		bool isNowBeforeEnd = nowComparedToEnd <= 0;
		return isNowBeforeEnd;
	}
	
	private bool IsValidSet()
	{
		return !DoesSetContainAFranchisePlayer() && !IsDesiredPlayerAlreadyOwned();
	}

	#endregion

}
