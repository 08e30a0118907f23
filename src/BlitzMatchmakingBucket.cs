/*
 * Maps one matchmaking bucket from XML attributes: an ID with a minimum and a maximum amount.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BlitzMatchmakingBucket")]
public class BlitzMatchmakingBucket : Serializable<BlitzMatchmakingBucket>
{
	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("MinAmount")]
	public int MinAmount { get; set; }

	[XmlAttribute("MaxAmount")]
	public int MaxAmount { get; set; }

	//------------------------------------
	// PUBLIC MEMBERS
	//------------------------------------

	//-------------------------------------------------------------------------
	public bool AmountInRange(int amount)
	{
		// Both bounds are inclusive: with MinAmount 0 and MaxAmount 100, the amount 100 is in
		// range and 101 is not.
		return (amount)>= MinAmount && amount <= MaxAmount;
	}
}
