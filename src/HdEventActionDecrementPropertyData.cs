/*
 * Defines the decrementing kind of property action data, made through Creator and tied to XML
 * action nodes by its type name.
 */
using UnityEngine;

/// <summary>
/// Action data: lowers the named property by the value.
/// </summary>
public class HdEventActionDecrementPropertyData : HdEventActionPropertyData
{
    public static HdEventActionDecrementPropertyData Creator()
    {
        // Unity builds ScriptableObject instances through CreateInstance rather than a
        // constructor.
        return ScriptableObject.CreateInstance<HdEventActionDecrementPropertyData>();
    }

    /// <summary>
    /// Static so the kind can be named without an instance; Type returns it, so ParseNode expects
    /// "DecrementProperty" in the node's type item.
    /// </summary>
    public static string TypeName { get { return "DecrementProperty"; } }
    public override string Type { get { return TypeName; } }

    protected override void Apply( HdEventPropertyManager properties )
    {
        properties.DecrementProperty( m_Name, m_Value );
    }
}
