/*
 * Holds the BattingBoost elements read from XML and finds one of them by ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BattingBoosts")]
public class BattingBoosts : Serializable<BattingBoosts>
{
	[XmlElement("BattingBoost")]
	public List<BattingBoost> Boosts { get; set; }

	public BattingBoost GetByID(string strID)
	{
		// Searches in list order and returns the first boost whose ID matches exactly, or null
		// when none does.
		foreach (BattingBoost boost in Boosts)
		{
			if (boost.ID == strID)
			{
				return boost;
			}
		}

		return null;
	}
}
