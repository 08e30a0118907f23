/*
 * Holds an array of RosterData for XML serialization, each written as a RosterData element.
 */
using System;

[System.SerializableAttribute]
[System.Xml.Serialization.XmlTypeAttribute("RosterDataList")]
public class RosterDataList : Serializable<RosterDataList>
{
	[System.Xml.Serialization.XmlElementAttribute("RosterData")]
	public RosterData[] Rosters { get; set; }
}
