using UnityEngine;

/// <summary>
/// Action data: sets the named property to the value.
/// </summary>
public class HdEventActionSetPropertyData : HdEventActionPropertyData
{
    public static HdEventActionSetPropertyData Creator()
    {
        return ScriptableObject.CreateInstance<HdEventActionSetPropertyData>();
    }

    public static string TypeName { get { return "SetProperty"; } }
    public override string Type { get { return TypeName; } }

    protected override void Apply( HdEventPropertyManager properties )
    {
        properties.SetProperty( m_Name, m_Value );
    }
}
