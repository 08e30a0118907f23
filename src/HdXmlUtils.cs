using System.Globalization;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads and writes the items of an Hd data node: child elements whose text is the value. Numbers
/// are written and read in the invariant culture; lists and vectors are comma separated.
/// </summary>
public static class HdXmlUtils
{
    /// <summary>
    /// The item's text, or the default when the node has no such item.
    /// </summary>
    public static string GetString( XmlNode node, string name, string defaultValue )
    {
        XmlElement item = node[name];
        return item != null ? item.InnerText : defaultValue;
    }

    /// <summary>
    /// The item's comma separated parts, trimmed, or the default when the node has no such item.
    /// </summary>
    public static string[] GetStringArray( XmlNode node, string name, string[] defaultValue )
    {
        string text = GetString( node, name, null );
        return text != null ? HdUtils.SplitAndTrim( text, new string[] { "," } ) : defaultValue;
    }

    /// <summary>
    /// The item as true or false; a missing or unreadable item gives the default.
    /// </summary>
    public static bool GetBool( XmlNode node, string name, bool defaultValue )
    {
        string text = GetString( node, name, null );
        bool value;
        if ( text == null || !bool.TryParse( text.Trim(), out value ) )
        {
            HdDebug.Assert( text == null, string.Format( "Item '{0}': cannot convert '{1}' to a bool.", name, text ) );
            return defaultValue;
        }
        return value;
    }

    /// <summary>
    /// The item as a number; a missing or unreadable item gives the default.
    /// </summary>
    public static float GetFloat( XmlNode node, string name, float defaultValue )
    {
        string text = GetString( node, name, null );
        float value;
        if ( text == null || !TryParseFloat( text, out value ) )
        {
            HdDebug.Assert( text == null, string.Format( "Item '{0}': cannot convert '{1}' to a float.", name, text ) );
            return defaultValue;
        }
        return value;
    }

    /// <summary>
    /// Reads "min,max"; a single number gives both ends, and a missing item gives 0 for both.
    /// </summary>
    public static void GetFloatRange( XmlNode node, string name, out float min, out float max )
    {
        string[] parts = GetStringArray( node, name, new string[0] );
        min = 0.0f;
        max = 0.0f;
        if ( parts.Length == 0 )
        {
            return;
        }
        bool read = TryParseFloat( parts[0], out min ) & TryParseFloat( parts[parts.Length - 1], out max );
        HdDebug.Assert( read && parts.Length <= 2, string.Format( "Item '{0}': '{1}' is not a range.", name, string.Join( ",", parts ) ) );
    }

    /// <summary>
    /// Reads "x,y,z"; a missing or unreadable item gives the default.
    /// </summary>
    public static Vector3 GetVector3( XmlNode node, string name, Vector3 defaultValue )
    {
        string[] parts = GetStringArray( node, name, null );
        if ( parts == null )
        {
            return defaultValue;
        }
        Vector3 value;
        if ( parts.Length != 3 || !TryParseFloat( parts[0], out value.x ) || !TryParseFloat( parts[1], out value.y ) || !TryParseFloat( parts[2], out value.z ) )
        {
            HdDebug.Assert( false, string.Format( "Item '{0}': '{1}' is not a vector.", name, string.Join( ",", parts ) ) );
            return defaultValue;
        }
        return value;
    }

    /// <summary>
    /// Adds the item with the given text as the last child of the node.
    /// </summary>
    public static void AddItem( XmlNode node, XmlDocument xmlDoc, string name, string value )
    {
        XmlElement item = xmlDoc.CreateElement( name );
        item.InnerText = value;
        node.AppendChild( item );
    }

    public static void AddItem( XmlNode node, XmlDocument xmlDoc, string name, bool value )
    {
        AddItem( node, xmlDoc, name, value ? "true" : "false" );
    }

    public static void AddItem( XmlNode node, XmlDocument xmlDoc, string name, float value )
    {
        AddItem( node, xmlDoc, name, value.ToString( "R", CultureInfo.InvariantCulture ) );
    }

    public static void AddItem( XmlNode node, XmlDocument xmlDoc, string name, Vector3 value )
    {
        AddItem( node, xmlDoc, name, string.Format( CultureInfo.InvariantCulture, "{0:R},{1:R},{2:R}", value.x, value.y, value.z ) );
    }

    private static bool TryParseFloat( string text, out float value )
    {
        return float.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out value );
    }
}
