/*
 * Holds the XML-configured list of welcome packs, each with reward items, old-spend bounds in
 * cents, a division rank field and a social-network flag. The lookup method sorts Packs by minimum
 * old spend before any selection.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
[XmlType("WelcomePackages")]
public class WelcomePackages : Serializable<WelcomePackages>
{
	[XmlElement("WelcomePackInfo")]
	public List<WelcomePackInfo> Packs;
	
	public WelcomePackages()
	{
		
	}
	
	private bool sorted = false;
	
	public WelcomePackInfo GetWelcomePackForGivenUserData(int iCentsSpentInOldGame, int iDivisionRankInOldGame)
	{
		// The sort happens once per instance, ascending by MinOldSpendInCents. Packs added after
		// the first call are not re-sorted.
		if(sorted == false)
		{
			Packs.Sort(
			   delegate(WelcomePackInfo wp1, WelcomePackInfo wp2) {
				
					return wp1.MinOldSpendInCents.CompareTo(wp2.MinOldSpendInCents);
				
				}
			);
			
			sorted = true;
		}
		
		
		WelcomePackInfo selectedPack = null;
		
		Debug.LogError("NOT IMPLEMENTED");
		
		return selectedPack;
	}
}



[System.Serializable]
[XmlType("WelcomePackInfo")]
public class WelcomePackInfo : Serializable<WelcomePackInfo>
{
	[XmlAttribute("ID")]
	public int ID { get; set; }

	[XmlElement("RewardData")]
	public RewardData[] Items;

	[XmlAttribute("MinOldSpendInCents")]
	public int MinOldSpendInCents { get; set; }
	
	[XmlAttribute("MaxOldSpendInCents")]
	public int MaxOldSpendInCents { get; set; }
	
	
	[XmlAttribute("MaxOldDivisionRankToOverrideSpending")]
	public int MaxOldDivisionRankToOverrideSpending { get; set; }	// Above this divisionRank, we will discard the old money and give the default welcome back reward
	

	[XmlAttribute("UseIfSocialNetworkDataUnavailable")]
	public bool UseIfSocialNetworkDataUnavailable { get; set; }

}
