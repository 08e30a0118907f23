using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
[XmlType("Uniforms")]
public class Uniforms
{
    [XmlElement("Uniform")]
    public List<Uniform> Items = new List<Uniform>();

    /// <summary>
    /// The uniform with that ID, or null.
    /// </summary>
    public Uniform GetByID(string id)
    {
        return Items.Find(uniform => uniform.ID == id);
    }
}
