/*
 * Holds the Blitz elements from XML, plus two turn timing values in seconds, and looks up entries
 * by ID.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BlitzList")]
public class BlitzList : Serializable<BlitzList>
{
	[XmlAttribute("SecondsToExpireTurn")]
	public int SecondsToExpireTurn { get; set; }

	[XmlAttribute("SecondsForTurnUpdate")]
	public int SecondsForTurnUpdate { get; set; }

	[XmlElement("Blitz")]
	public List<Blitz> Items;

	public Blitz GetByID(string strID)
	{
		// This is a linear search: the first Blitz whose ID is exactly equal is returned, and null
		// is returned if there is none.
		foreach (Blitz blitz in Items)
		{
			if (blitz.ID == strID)
			{
				return blitz;
			}
		}

		return null;
	}


}
