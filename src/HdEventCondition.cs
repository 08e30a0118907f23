/// <summary>
/// HdEventCondition is a generic class that stores game condition information that is updated every frame
/// </summary>
public class HdEventCondition
{
    // Constructors.
    public HdEventCondition( HdEventConditionData data )
    {
        mData = data;
    }

    // Macroscopic Methods.
    public virtual void Start()
    {
    }
    public virtual void Update( float deltaTime )
    {
    }
    public virtual void Destroy()
    {
    }
    public virtual bool IsMet()
    {
        // Return true if there's no info about it.
        return true;
    }
    
    // Accessors.
    public HdEventConditionData Data
    {
        // The data this condition was created from; subclasses read it through mData.
        get { return mData; }
    }
    
    // Data
    protected HdEventConditionData  mData;
}
