/*
 * Holds reward payoff tables loaded from XML. Each table is identified by MappingID and gives a
 * float chance for every reward outcome, plus low and high amounts of soft and hard currency.
 * RewardPayoffTables gathers the tables in Items, and getByMapping picks one by its ID.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
[XmlType(TypeName="RewardPayoffTables")]
public class RewardPayoffTables: Serializable<RewardPayoffTables>
{	
	public RewardPayoffTables()
	{
	}

	/// <summary>
	/// Each RewardPayoffTable element directly under the root becomes one entry, in document order,
	/// with no wrapping array element.
	/// </summary>
	[XmlElement("RewardPayoffTable")]
	public RewardPayoffTable[] Items;
	
	/// <summary>
	/// Scans the tables in order and returns the first whose MappingID equals iMapping, so with
	/// duplicate IDs the later tables are never returned. Returns null when no table matches.
	/// </summary>
	public RewardPayoffTable getByMapping(int iMapping)
	{
		foreach(RewardPayoffTable oRPT in Items)
		{
			if(oRPT.MappingID == iMapping)
				return oRPT;
		}
		return null;
	}
}

[Serializable]
[XmlType(TypeName="RewardPayoffTable")]
public class RewardPayoffTable: Serializable<RewardPayoffTable>
{
	public RewardPayoffTable()
	{
	}

	[XmlAttribute("MappingID")]
	public int MappingID { get; set; }
	
	/// <summary>
	/// Chances are kept exactly as read; nothing here checks their range or their total.
	/// </summary>
	[XmlAttribute("ChanceNothing")]
	public float ChanceNothing { get; set; }
	
	[XmlAttribute("ChanceLowSoftCurrency")]
	public float ChanceLowSoftCurrency { get; set; }
	
	[XmlAttribute("ChanceHighSoftCurrency")]
	public float ChanceHighSoftCurrency { get; set; }
	
	[XmlAttribute("ChanceLowHardCurrency")]
	public float ChanceLowHardCurrency { get; set; }
	
	[XmlAttribute("ChanceHighHardCurrency")]
	public float ChanceHighHardCurrency { get; set; }
	
	[XmlAttribute("ChanceLateRoundDraftPick")]
	public float ChanceLateRoundDraftPick { get; set; }
	
	[XmlAttribute("ChanceSecondRoundDraftPick")]
	public float ChanceSecondRoundDraftPick { get; set; }
	
	[XmlAttribute("ChanceFirstRoundDraftPick")]
	public float ChanceFirstRoundDraftPick { get; set; }
	
	[XmlAttribute("ChanceNumberOneDraftPick")]
	public float ChanceNumberOneDraftPick { get; set; }
	
	[XmlAttribute("ChanceEnergyBar")]
	public float ChanceEnergyBar { get; set; }
	
	[XmlAttribute("ChanceBonusGame")]
	public float ChanceBonusGame { get; set; }
	
	[XmlAttribute("ChanceAudible")]
	public float ChanceAudible { get; set; }
	
	[XmlAttribute("ChanceFranchisePlayerCoin")]
	public float ChanceFranchisePlayerCoin { get; set; }
	
	/// <summary>
	/// No ordering between the low and high amounts is enforced here.
	/// </summary>
	[XmlAttribute("LowSoftCurrencyAmount")]
	public int LowSoftCurrencyAmount { get; set; }
	
	[XmlAttribute("HighSoftCurrencyAmount")]
	public int HighSoftCurrencyAmount { get; set; }
	
	[XmlAttribute("LowHardCurrencyAmount")]
	public int LowHardCurrencyAmount { get; set; }
	
	[XmlAttribute("HighHardCurrencyAmount")]
	public int HighHardCurrencyAmount { get; set; }
	
}
