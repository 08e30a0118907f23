using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Base of the game's XML data classes: an instance writes itself with ToXML and FromXML reads one
/// back with XmlSerializer, then lets it finish its setup in PostDeserializationAction.
/// </summary>
public abstract class Serializable<T> where T : Serializable<T>
{
    static XmlSerializer serializer;

    static XmlSerializer Serializer
    {
        get
        {
            if (serializer == null)
            {
                serializer = new XmlSerializer(typeof(T));
            }
            return serializer;
        }
    }

    /// <summary>
    /// The instance as an XML document without declaration or namespaces, rooted at its XmlType
    /// name.
    /// </summary>
    public string ToXML()
    {
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.OmitXmlDeclaration = true;
        XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
        namespaces.Add(string.Empty, string.Empty);
        StringBuilder text = new StringBuilder();
        using (XmlWriter writer = XmlWriter.Create(text, settings))
        {
            Serializer.Serialize(writer, this, namespaces);
        }
        return text.ToString();
    }

    /// <summary>
    /// Reads an instance from XML written by ToXML (or the data files), then runs its
    /// PostDeserializationAction. Throws InvalidOperationException on malformed XML.
    /// </summary>
    public static T FromXML(string xml)
    {
        T result;
        using (StringReader reader = new StringReader(xml))
        {
            result = (T)Serializer.Deserialize(reader);
        }
        if (result != null)
        {
            result.PostDeserializationAction();
        }
        return result;
    }

    /// <summary>
    /// Called on each object that FromXML returns, after all its fields are read. Does nothing
    /// unless a subclass overrides it.
    /// </summary>
    public virtual void PostDeserializationAction()
    {
    }
}
