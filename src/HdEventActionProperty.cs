using System;

/// <summary>
/// The runtime action of the property action data: it applies its data to the event manager's
/// properties when it starts, and is done on its first update.
/// </summary>
public class HdEventActionProperty : HdEventAction
{
    public HdEventActionProperty( HdEventActionData data, Action<HdEventPropertyManager> apply )
        : base( data )
    {
        mApply = apply;
    }

    public override void Start()
    {
        // The manager's properties are looked up now, since a reset replaces them.
        mApply( mData.Manager.PropertyManager );
    }

    // Data
    private Action<HdEventPropertyManager> mApply;
}
