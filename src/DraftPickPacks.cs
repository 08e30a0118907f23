using System;
using System.Xml.Serialization;

/// <summary>
/// The draft picks of a multi draft.
/// </summary>
[Serializable]
[XmlType("DraftPickPacks")]
public class DraftPickPacks
{
    [XmlElement("DraftPickPack")]
    public DraftPickPack[] Items = new DraftPickPack[0];
}
