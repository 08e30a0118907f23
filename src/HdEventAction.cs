////////////////////////////////////////////////////////////////////////////////
// There's two major pieces of data here, a strongly typed set of game action data, with a 
// convenience method for creating a runtime, game object.  This game object contains state to 
// handle the relevant action time (like where objects are moving, transitions over time, etc.)
////////////////////////////////////////////////////////////////////////////////

/// <summary>
/// HdEventAction is a generic class that stores game action information that is updated every frame
/// </summary>
public class HdEventAction
{
    // Constructors.
    public HdEventAction( HdEventActionData data )
    {
        mData = data;
    }

    // Macroscopic Methods.
    public virtual void Start()
    {
    }

    // Returns whether the action has "finished" or not.
    // Can be used in cases where the action only takes effect for a short time.
    public virtual bool Update( float deltaTime )
    {
        // The default action finishes on its first update, so the event moves to its children in
        // the same frame it starts.
        return true;
    }
    public virtual void Destroy()
    {
    }

    // Accessors.
    public HdEventActionData Data
    {
        // The data this action was created from; subclasses read it through mData.
        get { return mData; }
    }

    // Debug methods.
    protected void AddMessage( string message )
    {
    }

    // Data.
    protected HdEventActionData mData;
}
