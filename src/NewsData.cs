using System;
using System.Xml.Serialization;

/// <summary>
/// The news the news dialog lists (Resources/News.xml): its title and its messages.
/// </summary>
[Serializable]
[XmlType("NewsData")]
public class NewsData : Serializable<NewsData>
{
    [XmlAttribute("Title")] public string Title { get; set; }

    [XmlElement("News")] public News[] Items;
}
