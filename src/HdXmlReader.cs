using System.Xml;
using UnityEngine;

/// <summary>
/// Parses an XML text asset into a document; a file that does not parse asserts, naming its path,
/// and gives no document.
/// </summary>
public class HdXmlReader
{
    public HdXmlReader( TextAsset asset, string path )
    {
        XmlDocument doc = new XmlDocument();
        try
        {
            doc.LoadXml( asset.text );
            mDoc = doc;
        }
        catch ( XmlException e )
        {
            HdDebug.Assert( false, string.Format( "Cannot read '{0}': {1}", path, e.Message ) );
        }
    }

    /// <summary>
    /// The parsed document, or null when the text did not parse.
    /// </summary>
    public XmlDocument GetDoc()
    {
        return mDoc;
    }

    // Data
    private XmlDocument mDoc;
}
