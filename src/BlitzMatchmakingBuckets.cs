/*
 * Holds the matchmaking buckets read from XML together with a matching expiry in seconds, and
 * finds a bucket either by ID or by the amount its range covers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BlitzMatchmakingBuckets")]
public class BlitzMatchmakingBuckets : Serializable<BlitzMatchmakingBuckets>
{
	[XmlElement("BlitzMatchmakingBucket")]
	public List<BlitzMatchmakingBucket> Items;

	[XmlAttribute("SecondsToExpireMatching")]
	public int SecondsToExpireMatching { get; set; }

	//------------------------------------
	// PUBLIC MEMBERS
	//------------------------------------

	//-------------------------------------------------------------------------
	public BlitzMatchmakingBucket GetByID(string strID)
	{
		foreach (BlitzMatchmakingBucket bucket in Items)
		{
			if (bucket.ID == strID)
			{
				return bucket;
			}
		}

		return null;
	}

	//-------------------------------------------------------------------------
	public BlitzMatchmakingBucket GetBucketWithDeltaWinnings(int amount)
	{
		// Buckets are tried in list order, so where two ranges overlap, the earlier bucket wins.
		foreach (BlitzMatchmakingBucket bucket in Items)
		{
			if (bucket.AmountInRange(amount))
			{
				return bucket;
			}
		}

		// When no range holds the amount, a new bucket with ID "0" and both bounds at 0 is
		// returned; it is not added to Items.
		BlitzMatchmakingBucket defaultBucket = new BlitzMatchmakingBucket();
		defaultBucket.ID = "0";
		return defaultBucket;
	}
}
