using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The uniforms the user has bought, by ID, saved as the "UniformsOwned" attribute.
/// </summary>
[Serializable]
[XmlType("UniformsOwned")]
public class UniformsOwned : Serializable<UniformsOwned>
{
    [XmlElement("UniformID")]
    public List<string> Items = new List<string>();
}
