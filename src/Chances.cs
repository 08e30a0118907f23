/*
 * Holds one set of star-rating chance values, one float per half-star step from 1 to 5 stars. Each
 * value comes from an XML attribute and stays 0 when the attribute is absent.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("Chances")]
public class Chances : Serializable<Chances> 
{
	[XmlAttribute("Chance5Star")]
	public float Chance5Star = 0;
	
	[XmlAttribute("Chance4AndAHalfStar")]
	public float Chance4AndAHalfStar = 0;

	[XmlAttribute("Chance4Star")]
	public float Chance4Star = 0;
	
	[XmlAttribute("Chance3AndAHalfStar")]
	public float Chance3AndAHalfStar = 0;

	[XmlAttribute("Chance3Star")]
	public float Chance3Star = 0;
	
	[XmlAttribute("Chance2AndAHalfStar")]
	public float Chance2AndAHalfStar = 0;
	
	[XmlAttribute("Chance2Star")]
	public float Chance2Star = 0;

	[XmlAttribute("Chance1AndAHalfStar")]
	public float Chance1AndAHalfStar = 0;

	[XmlAttribute("Chance1Star")]
	public float Chance1Star = 0;

    /// <summary>
    /// DraftPick.GetChancesByType compares this label with exact, case-sensitive Equals. A null
    /// Type throws there unless this is the only set.
    /// </summary>
    [XmlAttribute("Type")]
    public string Type { get; set; }
}
