using System;
using System.Xml.Serialization;

/// <summary>
/// A news message shown at start: title, text, an optional image and where its button goes.
/// </summary>
[Serializable]
[XmlType("News")]
public class News
{
    [XmlAttribute("Title")] public string Title { get; set; }
    [XmlAttribute("Message")] public string Message { get; set; }
    [XmlAttribute("ImageName")] public string ImageName { get; set; }
    [XmlAttribute("Goto")] public string Goto { get; set; }
}
