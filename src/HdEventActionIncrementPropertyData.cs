/*
 * Action data whose runtime action, when started, has the manager's property manager raise the
 * named property by the value.
 */
using UnityEngine;

/// <summary>
/// Action data: raises the named property by the value.
/// </summary>
public class HdEventActionIncrementPropertyData : HdEventActionPropertyData
{
    public static HdEventActionIncrementPropertyData Creator()
    {
        // Unity makes ScriptableObjects through CreateInstance, not a constructor.
        return ScriptableObject.CreateInstance<HdEventActionIncrementPropertyData>();
    }

    public static string TypeName { get { return "IncrementProperty"; } }
    public override string Type { get { return TypeName; } }

    protected override void Apply( HdEventPropertyManager properties )
    {
        properties.IncrementProperty( m_Name, m_Value );
    }
}
