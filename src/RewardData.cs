/*
 * Models one reward as an XML-mapped record that can carry a free agent, a consumable with a
 * count, a draft pick with a count, soft and hard currency, or a money tree stadium or endorsement
 * ID. The typed constructors route a RewardType and count into the matching fields through
 * ConstructorInit. IsNullOrEmpty and the Is… predicates read those same fields back to classify
 * the reward. Both currency amounts exist only as encrypted strings, so every read and write goes
 * through Encryption with the key pp. GetNameFromQuantityTypeAndID turns the fields into one
 * localized display label.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;
using Network.Commands;

[XmlType(TypeName="RewardData")]
public class RewardData
{
	/// <summary>
	/// XmlSerializer needs this parameterless constructor; it leaves both currency backing fields
	/// null, so their getters return 0 until assigned.
	/// </summary>
	public RewardData() {}
	
	public RewardData(RewardType rewardType, int count, string id) {
		ConstructorInit(rewardType, count, id);
	}

	/// <summary>
	/// The (int) casts in ConstructorInit truncate toward zero, so 2.9f stores 2 and 0.5f stores 0,
	/// which every count check here then treats as absent.
	/// </summary>
	public RewardData(RewardType rewardType, float count, string id) {
		ConstructorInit(rewardType, count, id);
	}

	/// <summary>
	/// One instance is shared by all rewards, and both currency properties use it with pp, so a
	/// value written on one object decrypts the same way on any other.
	/// </summary>
	private static DESEncryption Encryption = new DESEncryption();
	private const string pp = @"REPLACE_WITH_OBFUSCATION_KEY";
	
	/// <summary>
	/// Returns false for the first populated kind in this order: free agent, consumable, draft
	/// pick, currency, stadium, endorsement. Consumables and draft picks count only with a count
	/// above zero. For example, ConsumableID "Audible" with ConsumableCount 0 and nothing else set
	/// still gives true.
	/// </summary>
	public static bool IsNullOrEmpty(RewardData reward) {
		bool bResult = true;
		
		if (reward == null) {
			bResult = true;
		} else if (! string.IsNullOrEmpty(reward.FreeAgentID)) {
			bResult = false;				
		} else if (! string.IsNullOrEmpty(reward.ConsumableID) && reward.ConsumableCount > 0) {
			bResult = false;
		} else if (! string.IsNullOrEmpty(reward.DraftPickID) && reward.DraftPickCount > 0) {
			bResult = false;
		} else if (reward.SoftCurrency > 0 || reward.HardCurrency > 0) {
			bResult = false;
		} else if (! string.IsNullOrEmpty(reward.MoneyTreeStadiumID)) {
			bResult = false;
		} else if (! string.IsNullOrEmpty(reward.MoneyTreeEndorsementID)) {
			bResult = false;
		}
		
		return bResult;
	}

	/// <summary>
	/// Fills only the fields that belong to rewardType. The id is ignored for currencies, and the
	/// count is ignored for money tree types. Nothing, or any unlisted type, leaves the object
	/// empty. The id is stored unchanged, so the string predicates below match only if the caller
	/// passes exactly the IDs they compare against.
	/// </summary>
	private void ConstructorInit(RewardType rewardType, float count, string id) {
		
		switch (rewardType) {
			case RewardType.Nothing:
				break;			
			case RewardType.SoftCurrency:
				SoftCurrency = (int) count;
				break;			
			case RewardType.HardCurrency:
				HardCurrency = (int) count;
				break;			
			case RewardType.Number1DraftPick:
			case RewardType.FirstRoundDraftPick:
			case RewardType.SecondRoundDraftPick:
			case RewardType.LateRoundDraftPick:
				DraftPickID = id;
				DraftPickCount = (int) count;
				break;
			// These two types share the consumable fields, so which consumable it is comes only
			// from id.
			case RewardType.BonusGame:
			case RewardType.FranchisePlayerCoin:
				ConsumableID = id;
				ConsumableCount = (int) count;
				break;			
			case RewardType.MoneyTreeEndorsement:
				MoneyTreeEndorsementID = id;
				break;			
			case RewardType.MoneyTreeStadium:
				MoneyTreeStadiumID = id;
				break;			
		}								
	}
	
	[XmlAttribute("FreeAgentID")]
	public string FreeAgentID { get; set; }
	
	[XmlAttribute("ConsumableID")]
	public string ConsumableID { get; set; }
	
	[XmlAttribute("ConsumableCount")]
	public int ConsumableCount { get; set; }
	
	/// <summary>
	/// Each read decrypts the stored string with pp and parses it with Convert.ToInt32. Each write
	/// encrypts value.ToString(), so assigning 0 still stores a string, and later reads return 0.
	/// </summary>
	[XmlAttribute("SoftCurrency")]
	public int SoftCurrency { 
		get { 
			if (_softCurrencyObfuscated != null) {
				return Convert.ToInt32(Encryption.Decrypt(_softCurrencyObfuscated, pp));
			}
			return 0;
		}
		set {
			_softCurrencyObfuscated=Encryption.Encrypt(value.ToString(), pp);
		}
	}

	[XmlAttribute("HardCurrency")]
	public int HardCurrency { 
		get { 
			if (_hardCurrencyObfuscated != null) {
				return Convert.ToInt32(Encryption.Decrypt(_hardCurrencyObfuscated, pp));
			}
			return 0;
		}
		set {
			_hardCurrencyObfuscated=Encryption.Encrypt(value.ToString(), pp);
		}		
	}

	/// <summary>
	/// Only public members are serialized by XmlSerializer, so these fields stay out of the XML,
	/// and loading re-encrypts through the int setters.
	/// </summary>
	string _softCurrencyObfuscated;
	string _hardCurrencyObfuscated;
	
	[XmlAttribute("DraftPickID")]
	public string DraftPickID { get; set; }
	
	[XmlAttribute("DraftPickCount")]
	public int DraftPickCount { get; set; }
	
	[XmlAttribute("MoneyTreeStadiumID")]
	public string MoneyTreeStadiumID { get; set; }
	
	[XmlAttribute("MoneyTreeEndorsementID")]
	public string MoneyTreeEndorsementID { get; set; }
	
	public override string ToString() {
		return string.Format(@"[RewardData: FreeAgentID={0}, ConsumableID={1}, ConsumableCount={2}, SoftCurrency={3}, HardCurrency={4}, DraftPickID={5}, DraftPickCount={6}, IsPlayer={7}, FreeAgentIDAwardedToLocalUser={8}]", 
			FreeAgentID, ConsumableID, ConsumableCount, SoftCurrency, HardCurrency, DraftPickID, DraftPickCount, IsPlayer, FreeAgentIDAwardedToLocalUser);
	}
	
	/// <summary>
	/// Read-only, so XmlSerializer skips it; it is recomputed from FreeAgentID on each read.
	/// </summary>
	public bool IsPlayer { get { return ! string.IsNullOrEmpty(FreeAgentID); }}
	
	/// <summary>
	/// This class never sets it; when filled, FreeAgentIDToDisplayForLocalUser returns it instead
	/// of computing one.
	/// </summary>
	public string FreeAgentIDAwardedToLocalUser { get; set; }
	
	public string GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster() {
		return AppManagerUtils.GetRewardPlayerIDToAwardGivenLocalUsersTeam(FreeAgentID, null, null, false);			
	}		
	
	/// <summary>
	/// Returns null without calling AppManagerUtils when FreeAgentID is null or empty.
	/// </summary>
	string GetFreeAgentIDToAwardToLocalUser() {
		string strAwardingFreeAgentID = null;
		
		if (!string.IsNullOrEmpty(FreeAgentID)) {
			strAwardingFreeAgentID = GetFreeAgentIDWhoIsNotCurrentlyOnUsersRoster();
		}
		
		return strAwardingFreeAgentID;
	}
	
	/// <summary>
	/// Prefers the stored awarded ID and falls back to a computed one. Returns null when neither ID
	/// is set. The computed value is not stored back, so each call recomputes it.
	/// </summary>
	public string FreeAgentIDToDisplayForLocalUser() {
		string strFreeAgentID = null;
		
		if (! string.IsNullOrEmpty(FreeAgentIDAwardedToLocalUser)) {
			strFreeAgentID = FreeAgentIDAwardedToLocalUser;
		} else if (! string.IsNullOrEmpty(FreeAgentID)) {
			strFreeAgentID = GetFreeAgentIDToAwardToLocalUser();
		}
		
		return strFreeAgentID;
	}
	
	/// <summary>
	/// Groups are checked in the order consumable, draft pick, hard currency, soft currency, and
	/// each one overwrites strName, so the last populated group wins. For example, "Audible" with
	/// count 3 plus SoftCurrency 50 returns the localized "{0} Cash" filled with 50. A count of 1
	/// picks the singular string. With nothing recognized, the result is string.Empty.
	/// </summary>
	public string GetNameFromQuantityTypeAndID() {
		string strName = string.Empty;
		
		if (!string.IsNullOrEmpty(ConsumableID) && ConsumableCount > 0) {
			switch (ConsumableID) {
				case "Bonus Game":
					if (ConsumableCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Bonus Game");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Bonus Games"), ConsumableCount);
					}
					break;
				case "Audible":
					if (ConsumableCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("An Audible");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Audibles"), ConsumableCount);
					}
					break;
				case "Energy Bar":
					if (ConsumableCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("An Energy Bar");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Energy Bars"), ConsumableCount);
					}
					break;
				case "Franchise Player Coin":
					if (ConsumableCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Franchise Player Coin");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Franchise Player Coins"), ConsumableCount);
					}
					break;
			}
		} 
		
		// A draft pick label replaces any consumable label above. An ID without a case here keeps
		// whatever label came before.
		if (! string.IsNullOrEmpty(DraftPickID) && DraftPickCount > 0) {
			switch(DraftPickID) {
				case "NumberOneDraftPick":
					if (DraftPickCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Number 1 Draft Pick");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Number 1 Draft Picks"), DraftPickCount);
					}
					break;					
				case "FirstRoundDraftPick":
					if (DraftPickCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A First Round Draft Pick");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} First Round Draft Picks"), DraftPickCount);
					}
					break;					
				case "SecondRoundDraftPick":
					if (DraftPickCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Second Round Draft Pick");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Second Round Draft Picks"), DraftPickCount);
					}
					break;					
				case "LateRoundDraftPick":
					if (DraftPickCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Late Round Draft Pick");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Late Round Draft Picks"), DraftPickCount);
					}
					break;					
				case "ReliefPitcherDraftPick":
					if (DraftPickCount == 1) {
						strName = Zenmetor.Localization.Strings.GetString("A Relief Pitcher Draft Pick");
					} else {
						strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Relief Pitcher Draft Picks"), DraftPickCount);
					}
					break;
			}
		}
		
		if (HardCurrency > 0) {
			strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Gold"), HardCurrency);
		}
		
		// Checked after hard currency, so when both are positive the Cash label replaces the Gold
		// one.
		if (SoftCurrency > 0) {
			strName = string.Format(Zenmetor.Localization.Strings.GetString("{0} Cash"), SoftCurrency);
		}
		
		return strName;
	}
	
	/// <summary>
	/// This matches the consumable test in IsNullOrEmpty, and the consumable predicates below build
	/// on it, so a matching ID with count 0 still returns false.
	/// </summary>
	public bool IsConsumableItem() {
		return ! string.IsNullOrEmpty(ConsumableID) && ConsumableCount > 0;
	}
	
	public bool IsBonusGame() {		
		return IsConsumableItem() && "Bonus Game".Equals(ConsumableID);
	}
	
	public bool IsEnergyBar() {		
		return IsConsumableItem() && "Energy Bar".Equals(ConsumableID);
	}
	
	public bool IsAudible() {		
		return IsConsumableItem() && "Audible".Equals(ConsumableID);
	}

	public bool IsFranchisePlayerCoin() {
		return IsConsumableItem() && "Franchise Player Coin".Equals(ConsumableID);
	}
	
	public bool IsSoftCurrency() {
		return SoftCurrency > 0;
	}	

	public bool IsHardCurrency() {
		return HardCurrency > 0;
	}	
	
	/// <summary>
	/// Every draft pick predicate below starts from this test and then needs an exact,
	/// case-sensitive DraftPickID match.
	/// </summary>
	public bool IsDraftPick() {
		return ! string.IsNullOrEmpty(DraftPickID) && DraftPickCount > 0;
	}

	public bool IsNumberOneDraftPick() {
		return IsDraftPick() && "NumberOneDraftPick".Equals(DraftPickID);
	}
	
	public bool IsFirstRoundDraftPick() {
		return IsDraftPick() && "FirstRoundDraftPick".Equals(DraftPickID);
	}
	
	public bool IsSecondRoundDraftPick() {
		return IsDraftPick() && "SecondRoundDraftPick".Equals(DraftPickID);
	}
	
	public bool IsLateRoundDraftPick() {
		return IsDraftPick() && "LateRoundDraftPick".Equals(DraftPickID);
	}

	public bool IsStartingPitcherPositionalDraftPick() {
		return IsDraftPick() && "StartingPitcherDraftPick".Equals(DraftPickID);
	}
	
	public bool IsReliefPitcherPositionalDraftPick() {
		return IsDraftPick() && "ReliefPitcherDraftPick".Equals(DraftPickID);
	}	
	
	public bool IsCurrency() {
		return IsHardCurrency() || IsSoftCurrency();
	}

	/// <summary>
	/// The money tree predicates need only a non-empty ID, with no count, matching how
	/// ConstructorInit sets these fields.
	/// </summary>
	public bool IsMoneyTreeStadium() {
		return ! string.IsNullOrEmpty(MoneyTreeStadiumID);
	}

	public bool IsMoneyTreeEndorsement() {
		return ! string.IsNullOrEmpty(MoneyTreeEndorsementID);
	}	
}
