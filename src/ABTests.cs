/*
 * Wraps ABTest entries read from repeated XML elements and finds one by ID or exact name,
 * returning the first match in array order or null.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlTypeAttribute("ABTests")]
public class ABTests : Serializable<ABTests>
{
	[XmlElement("ABTest")]
	public ABTest[] Items;

	public ABTest FindByID(int iID)
	{
		foreach (var Reward in Items)
		{
			if (Reward.TestID == iID)
			{
				return Reward;
			}
		}

		return null;
	}

	public ABTest FindByName(string strName)
	{
		foreach (var Reward in Items)
		{
			if (Reward.ExperimentName == strName)
			{
				return Reward;
			}
		}
		
		return null;
	}
}
