// HdEventProperty specialisation for floats.
public class HdEventPropertyFloat : HdEventProperty
{
    // Constructors.
    public HdEventPropertyFloat( string name )
        : base( name, eType.Float )
    {
        // A new float property reads 0 until it is set.
        m_value = 0.0f;
    }

    // Methods to set the values
    public override void SetFloat( float value )
    {
        m_value = value;
    }

    // Methods to increment the values
    public override void Increment( string value )
    {
        float floatValue = 0.0f;
        // If parsing fails, floatValue is 0, so past the assert the value is unchanged. 2.5
        // incremented by "1.5" gives 4.
        if ( !float.TryParse( value, out floatValue ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}' increment: cannot convert '{1}' to an float.",
                                                Name, value ) );
        }

        m_value += floatValue;
    }
    public override void Increment ( HdEventProperty propValue )
    {
        // The source is read through AsFloat, so a non-float source hits the base assert and adds
        // 0.
        m_value += propValue.AsFloat();
    }

    // Methods to decrement the values
    public override void Decrement( string value )
    {
        float floatValue = 0.0f;
        if ( !float.TryParse( value, out floatValue ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}' decrement: cannot convert '{1}' to an float.",
                                                 Name, value ) );
        }

        m_value -= floatValue;
    }
    public override void Decrement ( HdEventProperty propValue )
    {
        m_value -= propValue.AsFloat();
    }

    // Methods to return the values.
    public override string ToString()
    {
        // Formats with the current culture. HdEventPropertyManager.DebugMessage uses this text.
        return m_value.ToString();
    }
    public override float AsFloat()
    {
        // Only AsFloat is overridden, so AsInt and AsString still assert on this type.
        return m_value;
    }

    // Data
    float m_value;
}
