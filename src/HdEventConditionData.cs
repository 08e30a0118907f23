using System.Xml;
using UnityEngine;

/// <summary>
/// The data of one kind of event condition, read from the condition node of an event; it creates
/// the runtime condition that checks it. Its node is &lt;condition&gt; with a "type" item naming the
/// kind.
/// </summary>
public abstract class HdEventConditionData : ScriptableObject
{
    /// <summary>
    /// The kind of condition, as registered with the condition factory and named in the XML.
    /// </summary>
    public abstract string Type { get; }

    /// <summary>
    /// The event manager whose data this is; set when the event data is parsed.
    /// </summary>
    public HdEventManager Manager { get; set; }

    public abstract HdEventCondition CreateRunTimeEntity();

    /// <summary>
    /// Reads the condition's items; derived data call this first, then read their own items.
    /// </summary>
    public virtual void ParseNode( XmlNode node )
    {
        string type = HdXmlUtils.GetString( node, "type", string.Empty );
        HdDebug.Assert( type == Type, string.Format( "Condition data '{0}' given a node of type '{1}'.", Type, type ) );
    }

    public abstract XmlNode EmitXml( XmlDocument xmlDoc );

    /// <summary>
    /// The node that EmitXml fills: &lt;condition&gt; with its type item.
    /// </summary>
    protected XmlNode EmitXmlCommon( XmlDocument xmlDoc )
    {
        XmlNode node = xmlDoc.CreateElement( "condition" );
        HdXmlUtils.AddItem( node, xmlDoc, "type", Type );
        return node;
    }

    /// <summary>
    /// A text that describes the condition for debug output.
    /// </summary>
    public abstract string GetDebugText();
}
