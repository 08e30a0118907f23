using System;
using System.Xml.Serialization;

/// <summary>
/// A uniform of the store: its home and visiting kits. Type names the price class in the uniform
/// costs.
/// </summary>
[Serializable]
[XmlType("Uniform")]
public class Uniform
{
    [XmlAttribute("ID")]
    public string ID { get; set; }

    [XmlAttribute("Type")]
    public string Type { get; set; }

    [XmlElement("HomeUniform")]
    public UniformData HomeUniform { get; set; }

    [XmlElement("VisitingUniform")]
    public UniformData VisitingUniform { get; set; }
}
