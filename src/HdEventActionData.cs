using System.Xml;
using UnityEngine;

/// <summary>
/// The data of one kind of event action, read from the action node of an event; it creates the
/// runtime action that plays it. Its node is &lt;action&gt; with a "type" item naming the kind.
/// </summary>
public abstract class HdEventActionData : ScriptableObject
{
    /// <summary>
    /// The kind of action, as registered with the action factory and named in the XML.
    /// </summary>
    public abstract string Type { get; }

    /// <summary>
    /// The event manager whose data this is; set when the event data is parsed.
    /// </summary>
    public HdEventManager Manager { get; set; }

    /// <summary>
    /// A text that describes the action for debug output.
    /// </summary>
    public string DebugText
    {
        get
        {
            mDebugText = Type;
            DebugBuildText();
            return mDebugText;
        }
    }

    public abstract HdEventAction CreateRunTimeEntity();

    /// <summary>
    /// Reads the action's items; derived data call this first, then read their own items.
    /// </summary>
    public virtual void ParseNode( XmlNode node )
    {
        string type = HdXmlUtils.GetString( node, "type", string.Empty );
        HdDebug.Assert( type == Type, string.Format( "Action data '{0}' given a node of type '{1}'.", Type, type ) );
    }

    public abstract XmlNode EmitXml( XmlDocument xmlDoc );

    /// <summary>
    /// The node that EmitXml fills: &lt;action&gt; with its type item.
    /// </summary>
    protected XmlNode EmitXmlCommon( XmlDocument xmlDoc )
    {
        XmlNode node = xmlDoc.CreateElement( "action" );
        HdXmlUtils.AddItem( node, xmlDoc, "type", Type );
        return node;
    }

    /// <summary>
    /// Sets mDebugText, which starts as the type name, to a fuller description.
    /// </summary>
    protected abstract void DebugBuildText();

    // Data
    protected string mDebugText;
}
