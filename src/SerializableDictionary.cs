using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A Dictionary that XmlSerializer can write: each entry is an item element holding a key and a
/// value element, each written with the serializer of its type.
/// </summary>
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
    static readonly XmlSerializer keySerializer = new XmlSerializer(typeof(TKey), new XmlRootAttribute("key"));
    static readonly XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue), new XmlRootAttribute("value"));

    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Adds the entries read to the ones already held; a key read twice throws.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        bool isEmpty = reader.IsEmptyElement;
        reader.ReadStartElement();
        if (isEmpty)
        {
            return;
        }
        reader.MoveToContent();
        while (reader.NodeType == XmlNodeType.Element)
        {
            reader.ReadStartElement("item");
            reader.MoveToContent();
            TKey key = (TKey)keySerializer.Deserialize(reader);
            reader.MoveToContent();
            TValue value = (TValue)valueSerializer.Deserialize(reader);
            reader.MoveToContent();
            reader.ReadEndElement();
            reader.MoveToContent();
            Add(key, value);
        }
        reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
        XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
        namespaces.Add(string.Empty, string.Empty);
        foreach (KeyValuePair<TKey, TValue> entry in this)
        {
            writer.WriteStartElement("item");
            keySerializer.Serialize(writer, entry.Key, namespaces);
            valueSerializer.Serialize(writer, entry.Value, namespaces);
            writer.WriteEndElement();
        }
    }
}
