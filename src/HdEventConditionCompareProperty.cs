/// <summary>
/// The runtime condition of HdEventConditionComparePropertyData: met while the comparison holds
/// for the event manager's properties; a property that does not exist is never met.
/// </summary>
public class HdEventConditionCompareProperty : HdEventCondition
{
    public HdEventConditionCompareProperty( HdEventConditionComparePropertyData data )
        : base( data )
    {
    }

    public override bool IsMet()
    {
        HdEventConditionComparePropertyData data = (HdEventConditionComparePropertyData)mData;
        return data.Manager.PropertyManager.CompareProperty( data.PropertyName, data.Comparison, data.Value );
    }
}
