using System;

// HdEventProperty specialisation for strings.
public class HdEventPropertyString : HdEventProperty
{
    // Constructors.
    public HdEventPropertyString( string name )
        : base ( name, eType.String )
    {
        // Starts null, not empty, so an unset string property's ToString and AsString return null.
        m_value = null;
    }

    // Methods to set the values
    public override void SetString( string value )
    {
        m_value = value;
    }

    // Methods to return the value.
    public override string ToString()
    {
        return m_value;
    }
    public override string AsString()
    {
        return m_value;
    }

    // Data
    string m_value;
}
