/*
 * Holds one kit's colours as text attributes read by XmlSerializer and turns each into a Color32
 * on demand through StringToColor. The Color32 properties are XmlIgnore, so only the text is
 * serialized. Only the jersey colour can be written back, as eight hex digits, and
 * IsUniformMatching compares two kits by that colour.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The colours of one kit (home or visiting) of a uniform, each kept as the hex text of the data
/// file ("0xRRGGBB") and read as a Color32 through StringToColor.
/// </summary>
[Serializable]
[XmlType("UniformData")]
public class UniformData
{
    /// <summary>
    /// Each attribute keeps its text as read and is not checked at load time, so a missing or
    /// malformed value shows up only as white when its Color32 property is read.
    /// </summary>
    [XmlAttribute("PrimaryDarkColor")] public string PrimaryDarkColor { get; set; }
    [XmlAttribute("PrimaryLightColor")] public string PrimaryLightColor { get; set; }
    [XmlAttribute("HelmetGeneralColor")] public string HelmetGeneralColor { get; set; }
    [XmlAttribute("HelmetLine1Color")] public string HelmetLine1Color { get; set; }
    [XmlAttribute("HelmetLine2Color")] public string HelmetLine2Color { get; set; }
    [XmlAttribute("HelmetLogoColor")] public string HelmetLogoColor { get; set; }
    [XmlAttribute("HelmetLogoOverrideColorForUI")] public string HelmetLogoOverrideColorForUI { get; set; }
    [XmlAttribute("HelmetGuardColor")] public string HelmetGuardColor { get; set; }
    [XmlAttribute("AlternateHelmetGeneralColor")] public string AlternateHelmetGeneralColor { get; set; }
    [XmlAttribute("AlternateShoulderColor")] public string AlternateShoulderColor { get; set; }
    [XmlAttribute("Collar1Color")] public string Collar1Color { get; set; }
    [XmlAttribute("Collar2Color")] public string Collar2Color { get; set; }
    [XmlAttribute("HelmetLogoOutlineColor")] public string HelmetLogoOutlineColor { get; set; }
    [XmlAttribute("HelmetPaddingColor")] public string HelmetPaddingColor { get; set; }
    [XmlAttribute("HelmetPlasticColor")] public string HelmetPlasticColor { get; set; }
    [XmlAttribute("JerseyGeneralColor")] public string JerseyGeneralColor { get; set; }
    [XmlAttribute("JerseySleeveColor")] public string JerseySleeveColor { get; set; }
    [XmlAttribute("NumberColor")] public string NumberColor { get; set; }
    [XmlAttribute("NumberOutlineColor")] public string NumberOutlineColor { get; set; }
    [XmlAttribute("PantsGeneralColor")] public string PantsGeneralColor { get; set; }
    [XmlAttribute("PantsStripe1Color")] public string PantsStripe1Color { get; set; }
    [XmlAttribute("PantsStripe2Color")] public string PantsStripe2Color { get; set; }
    [XmlAttribute("ShoulderColor")] public string ShoulderColor { get; set; }
    [XmlAttribute("SleeveStripe1Color")] public string SleeveStripe1Color { get; set; }
    [XmlAttribute("SleeveStripe2Color")] public string SleeveStripe2Color { get; set; }
    [XmlAttribute("SockLowerColor")] public string SockLowerColor { get; set; }
    [XmlAttribute("SockUpperColor")] public string SockUpperColor { get; set; }
    [XmlAttribute("UnderSleeveColor")] public string UnderSleeveColor { get; set; }

    /// <summary>
    /// Each getter parses its text again on every read and caches nothing, so changing a string
    /// property changes what its Color32 property returns at once.
    /// </summary>
    [XmlIgnore] public Color32 AlternateHelmetGeneralColor32 { get { return StringToColor(AlternateHelmetGeneralColor); } }
    [XmlIgnore] public Color32 AlternateShoulderColor32 { get { return StringToColor(AlternateShoulderColor); } }
    [XmlIgnore] public Color32 Collar1Color32 { get { return StringToColor(Collar1Color); } }
    [XmlIgnore] public Color32 Collar2Color32 { get { return StringToColor(Collar2Color); } }
    [XmlIgnore] public Color32 HelmetGeneralColor32 { get { return StringToColor(HelmetGeneralColor); } }
    [XmlIgnore] public Color32 HelmetGuardColor32 { get { return StringToColor(HelmetGuardColor); } }
    [XmlIgnore] public Color32 HelmetLine1Color32 { get { return StringToColor(HelmetLine1Color); } }
    [XmlIgnore] public Color32 HelmetLine2Color32 { get { return StringToColor(HelmetLine2Color); } }
    [XmlIgnore] public Color32 HelmetLogoColor32 { get { return StringToColor(HelmetLogoColor); } }
    [XmlIgnore] public Color32 HelmetLogoOutlineColor32 { get { return StringToColor(HelmetLogoOutlineColor); } }
    [XmlIgnore] public Color32 HelmetPaddingColor32 { get { return StringToColor(HelmetPaddingColor); } }
    [XmlIgnore] public Color32 HelmetPlasticColor32 { get { return StringToColor(HelmetPlasticColor); } }
    /// <summary>
    /// The setter writes red, green, blue and alpha as eight uppercase hex digits with no prefix,
    /// which StringToColor reads back with alpha last: Color32(255, 0, 0, 255) becomes "FF0000FF"
    /// and parses to the same colour.
    /// </summary>
    [XmlIgnore] public Color32 JerseyGeneralColor32 { get { return StringToColor(JerseyGeneralColor); } set { JerseyGeneralColor = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", value.r, value.g, value.b, value.a); } }
    [XmlIgnore] public Color32 JerseySleeveColor32 { get { return StringToColor(JerseySleeveColor); } }
    [XmlIgnore] public Color32 NumberColor32 { get { return StringToColor(NumberColor); } }
    [XmlIgnore] public Color32 NumberOutlineColor32 { get { return StringToColor(NumberOutlineColor); } }
    [XmlIgnore] public Color32 PantsGeneralColor32 { get { return StringToColor(PantsGeneralColor); } }
    [XmlIgnore] public Color32 PantsStripe1Color32 { get { return StringToColor(PantsStripe1Color); } }
    [XmlIgnore] public Color32 PantsStripe2Color32 { get { return StringToColor(PantsStripe2Color); } }
    [XmlIgnore] public Color32 ShoulderColor32 { get { return StringToColor(ShoulderColor); } }
    [XmlIgnore] public Color32 SleeveStripe1Color32 { get { return StringToColor(SleeveStripe1Color); } }
    [XmlIgnore] public Color32 SleeveStripe2Color32 { get { return StringToColor(SleeveStripe2Color); } }
    [XmlIgnore] public Color32 SockLowerColor32 { get { return StringToColor(SockLowerColor); } }
    [XmlIgnore] public Color32 SockUpperColor32 { get { return StringToColor(SockUpperColor); } }
    [XmlIgnore] public Color32 UnderSleeveColor32 { get { return StringToColor(UnderSleeveColor); } }

    /// <summary>
    /// Whether the two kits would look alike on the field: both jerseys have the same colour.
    /// </summary>
    public bool IsUniformMatching(UniformData other)
    {
        // Both sides go through StringToColor, so an unset or unreadable jersey on either kit
        // counts as white and matches a white jersey.
        Color32 mine = JerseyGeneralColor32;
        Color32 theirs = other.JerseyGeneralColor32;
        // Alpha is not compared, so "FF0000" (read with alpha 255) and "FF000080" count as
        // matching.
        return mine.r == theirs.r && mine.g == theirs.g && mine.b == theirs.b;
    }

    /// <summary>
    /// Reads "0xRRGGBB", "#RRGGBB" or "RRGGBB" as an opaque colour, or eight digits with alpha
    /// last. Unset or unreadable text gives white, the blank of an unpainted kit.
    /// </summary>
    public static Color32 StringToColor(string text)
    {
        uint value;
        if (!string.IsNullOrEmpty(text))
        {
            // Whitespace is trimmed first so the prefix and length checks see only the colour
            // digits.
            string hex = text.Trim();
            // The prefix is cut off because uint.TryParse with NumberStyles.HexNumber accepts hex
            // digits only, not a 0x marker.
            if (hex.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                hex = hex.Substring(2);
            }
            else if (hex.StartsWith("#"))
            {
                hex = hex.Substring(1);
            }
            // Only six or eight digits are accepted; any other length, or a character that is not
            // a hex digit, falls through to white. Eight hex digits always fit in a uint.
            if ((hex.Length == 6 || hex.Length == 8) && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
            {
                if (hex.Length == 6)
                {
                    // Six digits carry no alpha, so the value moves up one byte and gets FF as
                    // alpha: "1A2B3C" gives 0x1A2B3C, then 0x1A2B3CFF.
                    value = (value << 8) | 0xFF;
                }
                // The top byte is red and the lowest alpha; for 0x1A2B3CFF that is r 0x1A, g 0x2B,
                // b 0x3C, a 0xFF.
                return new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            }
        }
        // Reached for null, empty, wrong-length or non-hex text.
        return new Color32(255, 255, 255, 255);
    }
}
