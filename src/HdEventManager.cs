using System.Xml;

////////////////////////////////////////////////////////////////////////////////
// The play data handler processes play data defined in a separate data structure
// and runs it as a hierarchy of events. 
////////////////////////////////////////////////////////////////////////////////

// HdEventManager owns and runs the event hierarchy. Use LoadFromXml() to load actual events.
public class HdEventManager 
{
    // Constructors.
    public HdEventManager()
    {
        m_rootEventData = null;
        m_rootEvent = null;
        InternalInit();
    }
    public HdEventManager( HdEventData rootEventData )
    {
        m_rootEventData = rootEventData;
        InternalInit();
    }
    
    // Methods
    public void LoadFromXml( XmlNode node )
    {
        // Loading replaces the data tree and clears the runtime tree. Reset must be called before
        // Update will run anything.
        m_rootEventData = new HdEventData( this );
        m_rootEvent = null;

        // Top-level nodes become children of an unnamed root data node, which holds no condition
        // or action of its own.
        for ( XmlNode child = node.FirstChild; child != null; child = child.NextSibling )
        {
            // Skip comments.
            if ( child.NodeType == XmlNodeType.Comment )
            {
                continue;
            }

            // Read the rest.
            HdEventData childEvent = new HdEventData( this );
            childEvent.ParseNode( child );
            m_rootEventData.PushBack( childEvent );
        }
    }

    // Per frame Update.
    public void Update( float deltaTime )
    {
        // Does nothing until Reset has built the runtime tree.
        if ( m_rootEvent != null )
        {
            m_rootEvent.Update( deltaTime );
        }

        // Debug methods.
        DebugRender();
    }

    // *******************************
    // RESET Per game mode
    // *******************************
    public void Reset()
    {
        // Throws a null reference error if no data was loaded or passed to the constructor.
        m_rootEvent = new HdEvent();
        m_rootEvent.CreateHierarchy( m_rootEventData );

        // Properties are cleared on every reset. Actions that create properties will assert on
        // duplicates if the manager is not replaced.
        m_propertyManager = new HdEventPropertyManager();
    }

    // Accessors.
    public HdEvent RootEvent
    {
        get { return m_rootEvent; }
    }
    public HdEventConditionFactory ConditionFactory
    {
        get { return m_conditionFactory; }
    }
    public HdEventActionFactory ActionFactory
    {
        get { return m_actionFactory; }
    }
    public HdEventPropertyManager PropertyManager
    {
        get { return m_propertyManager; }
    }

    // Private Methods
    private void DebugRender()
    {
    }
    
    private void InternalInit()
    {
        m_conditionFactory = new HdEventConditionFactory();
        m_actionFactory = new HdEventActionFactory();
        // Factories are created here empty; the Register methods must be called on them before any
        // data is parsed.
        m_propertyManager = new HdEventPropertyManager();
    }
    
    // Data
    private HdEvent                 m_rootEvent;
    private HdEventData             m_rootEventData;
    private HdEventConditionFactory m_conditionFactory;
    private HdEventActionFactory    m_actionFactory;
    private HdEventPropertyManager  m_propertyManager;
}
