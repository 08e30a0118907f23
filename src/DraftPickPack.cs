using System;
using System.Xml.Serialization;

/// <summary>
/// Quantity of the draft pick DraftPickID, in a multi draft.
/// </summary>
[Serializable]
[XmlType("DraftPickPack")]
public class DraftPickPack
{
    [XmlAttribute("DraftPickID")] public string DraftPickID { get; set; }
    [XmlAttribute("Quantity")] public int Quantity { get; set; }
}
