/*
 * Condition data that compares a named property with a value, using an operator read from the item
 * "comparison". Missing name or value items leave empty strings, and a missing comparison keeps
 * Equal. The runtime condition reads PropertyName, Comparison and Value through the accessors each
 * time it is checked, and the property manager does the comparison. EmitXml writes the three items
 * after the common type item.
 */
using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// Condition data: the named property compared with the value (a literal, or the name of another
/// property) by the item "comparison" (Equal, NotEqual, Less, LessOrEqual, Greater, GreaterOrEqual).
/// </summary>
public class HdEventConditionComparePropertyData : HdEventConditionData
{
    [SerializeField] private string m_Name = string.Empty;
    [SerializeField] private HdMaths.Comparison m_Comparison = HdMaths.Comparison.Equal;
    [SerializeField] private string m_Value = string.Empty;

    public static HdEventConditionComparePropertyData Creator()
    {
        return ScriptableObject.CreateInstance<HdEventConditionComparePropertyData>();
    }

    public static string TypeName { get { return "CompareProperty"; } }
    public override string Type { get { return TypeName; } }

    public string PropertyName { get { return m_Name; } }
    public HdMaths.Comparison Comparison { get { return m_Comparison; } }
    public string Value { get { return m_Value; } }

    public override HdEventCondition CreateRunTimeEntity()
    {
        return new HdEventConditionCompareProperty( this );
    }

    public override void ParseNode( XmlNode node )
    {
        base.ParseNode( node );

        m_Name = HdXmlUtils.GetString( node, "name", string.Empty );
        m_Value = HdXmlUtils.GetString( node, "value", string.Empty );
        // The current comparison is the default, so an absent item keeps Equal. The name is
        // matched ignoring case. On an unknown name, TryParse sets the field to the enum's zero
        // value and the assert only logs it.
        string comparison = HdXmlUtils.GetString( node, "comparison", m_Comparison.ToString() );
        if ( !Enum.TryParse( comparison, true, out m_Comparison ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}': unknown comparison '{1}'.", m_Name, comparison ) );
        }
    }

    public override XmlNode EmitXml( XmlDocument xmlDoc )
    {
        XmlNode node = EmitXmlCommon( xmlDoc );
        HdXmlUtils.AddItem( node, xmlDoc, "name", m_Name );
        HdXmlUtils.AddItem( node, xmlDoc, "comparison", m_Comparison.ToString() );
        HdXmlUtils.AddItem( node, xmlDoc, "value", m_Value );
        return node;
    }

    /// <summary>
    /// Unlike the action data's text, this leaves out the type name; for example: Score Greater 3.
    /// </summary>
    public override string GetDebugText()
    {
        return string.Format( "{0} {1} {2}", m_Name, m_Comparison, m_Value );
    }
}
