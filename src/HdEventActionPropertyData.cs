using System.Xml;
using UnityEngine;

/// <summary>
/// Base of the action data that change a named property: the items "name" (the property) and
/// "value" (a literal, or the name of another property).
/// </summary>
public abstract class HdEventActionPropertyData : HdEventActionData
{
    [SerializeField] protected string m_Name = string.Empty;
    [SerializeField] protected string m_Value = string.Empty;

    public override HdEventAction CreateRunTimeEntity()
    {
        return new HdEventActionProperty( this, Apply );
    }

    public override void ParseNode( XmlNode node )
    {
        base.ParseNode( node );

        m_Name = HdXmlUtils.GetString( node, "name", string.Empty );
        m_Value = HdXmlUtils.GetString( node, "value", string.Empty );
    }

    public override XmlNode EmitXml( XmlDocument xmlDoc )
    {
        XmlNode node = EmitXmlCommon( xmlDoc );
        HdXmlUtils.AddItem( node, xmlDoc, "name", m_Name );
        HdXmlUtils.AddItem( node, xmlDoc, "value", m_Value );
        return node;
    }

    /// <summary>
    /// Changes the property in the given properties.
    /// </summary>
    protected abstract void Apply( HdEventPropertyManager properties );

    protected override void DebugBuildText()
    {
        mDebugText = string.Format( "{0} {1} {2}", Type, m_Name, m_Value );
    }
}
