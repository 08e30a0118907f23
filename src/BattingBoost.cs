/*
 * Maps one batting boost to XML attributes of the same names: its ID, currency type and price, the
 * hitting, power and speed improvement values, and an Active flag.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlType("BattingBoost")]
public class BattingBoost : Serializable<BattingBoost>
{
	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("CurrencyType")]
	public ECurrencyType CurrencyType { get; set; }

	[XmlAttribute("Price")]
	public int Price { get; set; }

	[XmlAttribute("HittingImprovement")]
	public int HittingImprovement { get; set; }

	[XmlAttribute("PowerImprovement")]
	public int PowerImprovement { get; set; }

	[XmlAttribute("SpeedImprovement")]
	public int SpeedImprovement { get; set; }

	[XmlAttribute("Active")]
	public bool Active { get; set; }
}
