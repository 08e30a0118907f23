/*
 * Action data that adds a new named property when its runtime action starts, typed by the item
 * "property_type" and starting at the inherited value. The base class reads and writes "name" and
 * "value". This class adds the type item and its Apply call, so a missing type item leaves the
 * type at Int.
 */
using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// Action data: creates the named property of the type in the item "property_type" (Int, Float or
/// String), starting at the value.
/// </summary>
public class HdEventActionCreatePropertyData : HdEventActionPropertyData
{
    [SerializeField] private HdEventProperty.eType m_PropertyType = HdEventProperty.eType.Int;

    public static HdEventActionCreatePropertyData Creator()
    {
        return ScriptableObject.CreateInstance<HdEventActionCreatePropertyData>();
    }

    public static string TypeName { get { return "CreateProperty"; } }
    public override string Type { get { return TypeName; } }

    public override void ParseNode( XmlNode node )
    {
        base.ParseNode( node );

        string type = HdXmlUtils.GetString( node, "property_type", m_PropertyType.ToString() );
        // TryParse ignores case, so "float" reads as Float. On failure it still overwrites
        // m_PropertyType with the enum's zero value, and the assert only logs, so parsing carries
        // on.
        if ( !Enum.TryParse( type, true, out m_PropertyType ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}': unknown property type '{1}'.", m_Name, type ) );
        }
    }

    public override XmlNode EmitXml( XmlDocument xmlDoc )
    {
        XmlNode node = base.EmitXml( xmlDoc );
        HdXmlUtils.AddItem( node, xmlDoc, "property_type", m_PropertyType.ToString() );
        return node;
    }

    protected override void Apply( HdEventPropertyManager properties )
    {
        properties.CreateProperty( m_Name, m_PropertyType, m_Value );
    }
}
