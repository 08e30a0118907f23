/*
 * Holds one user's state for one league as an XML-serialized record. Every scalar property is
 * written as an attribute of a LeagueUserData element, and the progression entries are written as
 * child elements. Eight visiting-team colour strings are mirrored by eight home-team ones, all
 * kept as raw strings with no parsing here.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

[Serializable]
[XmlTypeAttribute("LeagueUserData")]
public class LeagueUserData : Serializable<LeagueUserData>
{
   [XmlAttributeAttribute("ID")]
	public string ID { get; set; }

	[XmlAttributeAttribute("Name")]
	public string Name { get; set; }

	/// <summary>
	/// The colour properties are plain strings; when one is null, XmlSerializer omits its
	/// attribute, and reading XML without that attribute leaves the property null.
	/// </summary>
	[XmlAttributeAttribute("VisitingTeamPrimaryDarkColor")]
	public string VisitingTeamPrimaryDarkColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamPrimaryLightColor")]
	public string VisitingTeamPrimaryLightColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetGeneralColor")]
	public string VisitingTeamHelmetGeneralColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetStripeColor")]
	public string VisitingTeamHelmetStripeColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetStripeOuterColor")]
	public string VisitingTeamHelmetStripeOuterColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetLogoColor")]
	public string VisitingTeamHelmetLogoColor { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetLogoOverrideColorForUI")]
	public string VisitingTeamHelmetLogoOverrideColorForUI { get; set; }

	[XmlAttributeAttribute("VisitingTeamHelmetCageColor")]
	public string VisitingTeamHelmetCageColor { get; set; }

	[XmlAttributeAttribute("HomeTeamPrimaryDarkColor")]
	public string HomeTeamPrimaryDarkColor { get; set; }

	[XmlAttributeAttribute("HomeTeamPrimaryLightColor")]
	public string HomeTeamPrimaryLightColor { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetGeneralColor")]
	public string HomeTeamHelmetGeneralColor { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetStripeColor")]
	public string HomeTeamHelmetStripeColor { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetStripeOuterColor")]
	public string HomeTeamHelmetStripeOuterColor { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetLogoColor")]
	public string HomeTeamHelmetLogoColor { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetLogoOverrideColorForUI")]
	public string HomeTeamHelmetLogoOverrideColorForUI { get; set; }

	[XmlAttributeAttribute("HomeTeamHelmetCageColor")]
	public string HomeTeamHelmetCageColor { get; set; }

	/// <summary>
	/// DateTime attributes are written in xsd:dateTime form, and the value's Kind decides whether
	/// an offset or Z suffix appears, so the same moment can round-trip differently for Local and
	/// Utc values.
	/// </summary>
	[XmlAttributeAttribute("JoinedLeagueTime")]
	public DateTime JoinedLeagueTime { get; set; }

	[XmlAttributeAttribute("RewardCollected")]
	public bool RewardCollected { get; set; }

	[XmlAttributeAttribute("LastUpdateTime")]
	public DateTime LastUpdateTime { get; set; }

	[XmlAttributeAttribute("EntryFeeAmount")]
	public int EntryFeeAmount { get; set; }

	/// <summary>
	/// XmlSerializer writes the enum by member name, so renaming an ECurrencyType member breaks
	/// reading existing XML.
	/// </summary>
	[XmlAttributeAttribute("CurrencyTypeEntry")]
	public ECurrencyType CurrencyTypeEntry { get; set; }

	/// <summary>
	/// XmlElement on a list makes each item a repeated element with this name and no wrapping
	/// element.
	/// </summary>
	[XmlElementAttribute("LeagueGameProgressionDataList")]
	public List<LeagueGameProgressionData> LeagueGameProgressionDataList { get; set; }
}
