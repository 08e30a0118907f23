/*
 * Action data for a debug message. It keeps the raw text and the comma-separated property names
 * from its node, and passes both to the property manager's DebugMessage when its runtime action
 * starts. It derives straight from HdEventActionData, not the property base, so it builds its own
 * node on EmitXmlCommon.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// Action data: formats the item "text" with the values of the properties listed, comma separated,
/// in the item "properties".
/// </summary>
public class HdEventActionDebugPropertyMessageData : HdEventActionData
{
    [SerializeField] private string m_Text = string.Empty;
    [SerializeField] private string m_Properties = string.Empty;

    public static HdEventActionDebugPropertyMessageData Creator()
    {
        return ScriptableObject.CreateInstance<HdEventActionDebugPropertyMessageData>();
    }

    public static string TypeName { get { return "DebugPropertyMessage"; } }
    public override string Type { get { return TypeName; } }

    public override HdEventAction CreateRunTimeEntity()
    {
        // The lambda captures this data object, so it reads the fields when the action starts, not
        // when the entity is created.
        return new HdEventActionProperty( this, properties => properties.DebugMessage( m_Text, m_Properties ) );
    }

    public override void ParseNode( XmlNode node )
    {
        base.ParseNode( node );

        m_Text = HdXmlUtils.GetString( node, "text", string.Empty );
        m_Properties = HdXmlUtils.GetString( node, "properties", string.Empty );
    }

    public override XmlNode EmitXml( XmlDocument xmlDoc )
    {
        XmlNode node = EmitXmlCommon( xmlDoc );
        HdXmlUtils.AddItem( node, xmlDoc, "text", m_Text );
        HdXmlUtils.AddItem( node, xmlDoc, "properties", m_Properties );
        return node;
    }

    protected override void DebugBuildText()
    {
        // For example, text "score" and properties "a,b" give: DebugPropertyMessage "score" a,b.
        mDebugText = string.Format( "{0} \"{1}\" {2}", Type, m_Text, m_Properties );
    }
}
