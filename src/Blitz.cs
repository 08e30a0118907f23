/*
 * Maps one blitz entry from XML attributes: its ID, name, description, a currency type kept as a
 * plain string, its cost and a win reward amount.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlType("Blitz")]
public class Blitz : Serializable<Blitz>
{
	[XmlAttribute("ID")]
	public string ID { get; set; }

	[XmlAttribute("Name")]
	public string Name { get; set; }

	[XmlAttribute("Description")]
	public string Description { get; set; }

	[XmlAttribute("CurrencyType")]
	public string CurrencyType { get; set; }

	[XmlAttribute("Cost")]
	public int Cost { get; set; }

	[XmlAttribute("WinRewardAmount")]
	public int WinRewardAmount { get; set; }
}
