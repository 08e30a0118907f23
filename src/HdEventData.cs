using System.Xml;

/// <summary>
/// The data of one game event, read from an &lt;event&gt; node: an optional &lt;condition&gt; and
/// &lt;action&gt; (each with a "type" item that the manager's factories create data for), the items
/// "active" (default true) and "repeat" (default false), and child events under &lt;events&gt;.
/// </summary>
public class HdEventData : BasicTree<HdEventData>
{
    public HdEventData( HdEventManager manager )
    {
        mManager = manager;
        mIsActive = true;
    }

    /// <summary>
    /// Reads the event and, in order, its child events.
    /// </summary>
    public void ParseNode( XmlNode node )
    {
        mIsActive = HdXmlUtils.GetBool( node, "active", true );
        mRepeat = HdXmlUtils.GetBool( node, "repeat", false );

        XmlNode conditionNode = node["condition"];
        if ( conditionNode != null )
        {
            mConditionData = mManager.ConditionFactory.Create( HdXmlUtils.GetString( conditionNode, "type", null ) );
            if ( mConditionData != null )
            {
                mConditionData.Manager = mManager;
                mConditionData.ParseNode( conditionNode );
            }
        }

        XmlNode actionNode = node["action"];
        if ( actionNode != null )
        {
            mActionData = mManager.ActionFactory.Create( HdXmlUtils.GetString( actionNode, "type", null ) );
            if ( mActionData != null )
            {
                mActionData.Manager = mManager;
                mActionData.ParseNode( actionNode );
            }
        }

        XmlNode events = node["events"];
        if ( events != null )
        {
            for ( XmlNode child = events.FirstChild; child != null; child = child.NextSibling )
            {
                if ( child.NodeType != XmlNodeType.Element )
                {
                    continue;
                }
                HdEventData childEvent = new HdEventData( mManager );
                childEvent.ParseNode( child );
                PushBack( childEvent );
            }
        }
    }

    // Accessors
    public HdEventConditionData GameConditonData
    {
        get { return mConditionData; }
    }
    public HdEventActionData GameActionData
    {
        get { return mActionData; }
    }
    /// <summary>
    /// An inactive event is skipped with its children.
    /// </summary>
    public bool IsActive
    {
        get { return mIsActive; }
    }
    /// <summary>
    /// A repeating event starts over, children included, once its children are done.
    /// </summary>
    public bool Repeat
    {
        get { return mRepeat; }
    }
    /// <summary>
    /// The action's debug text, or an empty string for an event with no action.
    /// </summary>
    public string DebugDescription
    {
        get { return mActionData != null ? mActionData.DebugText : string.Empty; }
    }

    // Data
    private HdEventManager       mManager;
    private HdEventConditionData mConditionData;
    private HdEventActionData    mActionData;
    private bool                 mIsActive;
    private bool                 mRepeat;
}
