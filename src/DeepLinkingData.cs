/*
 * Holds one string per app area, such as draft picks, store items, events, leagues, settings and
 * offers, each mapped to an XML attribute of the DeepLinkingData element. The class has no logic
 * of its own. Any attribute missing from the XML leaves its property null, so callers must handle
 * null for every area.
 */
using System;
using System.Xml.Serialization;

[Serializable, XmlType("DeepLinkingData")]
public class DeepLinkingData : Serializable<DeepLinkingData>
{
    /// <summary>
    /// The XML format is fixed by the XmlAttribute strings, not by the property names. A property
    /// can be renamed freely, but changing an attribute string breaks reading of existing data.
    /// </summary>
    [XmlAttribute("DraftPicks")]
    public string DraftPicks { get; set; }

    [XmlAttribute("EliteDraftPicks")]
	public string EliteDraftPicks { get; set; }

	[XmlAttribute("FreeAgents")]
	public string FreeAgents { get; set; }

	[XmlAttribute("FranchisePlayers")]
	public string FranchisePlayers { get; set; }

	[XmlAttribute("StoreUpgrades")]
	public string StoreUpgrades { get; set; }

	[XmlAttribute("StoreUniforms")]
	public string StoreUniforms { get; set; }

	[XmlAttribute("Boosts")]
	public string Boosts { get; set; }

	[XmlAttribute("ThreePlayerPacks")]
	public string ThreePlayerPacks { get; set; }

	[XmlAttribute("Events")]
	public string Events { get; set; }

	[XmlAttribute("Leagues")]
	public string Leagues { get; set; }

	[XmlAttribute("Tournaments")]
	public string Tournaments { get; set; }

	[XmlAttribute("Blitz")]
	public string Blitz { get; set; }

	[XmlAttribute("Settings")]
	public string Settings { get; set; }
    
	[XmlAttribute("Gameplan")]
    public string Gameplan { get; set; }

	[XmlAttribute("FreeGold")]
    public string FreeGold { get; set; }

	[XmlAttribute("GetFree")]
	public string GetFree { get; set; }

	[XmlAttribute("OfferWall")]
	public string OfferWall { get; set; }
}
