/*
 * One reward row from XML: Group and Level, both kept as strings, with the SoftAmount and
 * HardAmount integers tied to that combination.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Schema;
using System;

[System.Serializable]
[XmlTypeAttribute("AchievementReward")]
public class AchievementReward : Serializable<AchievementReward>
{
	[XmlAttribute("Group")]
	public string Group
	{
		get;
		set;
	}
	
	[XmlAttribute("Level")]
	public string Level
	{
		get;
		set;
	}
	
	[XmlAttribute("SoftAmount")]
	public int SoftAmount
	{
		get;
		set;
	}

	[XmlAttribute("HardAmount")]
	public int HardAmount
	{
		get;
		set;
	}
}
