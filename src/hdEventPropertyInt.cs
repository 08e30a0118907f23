// HdEventProperty specialisation for integers.
public class HdEventPropertyInt : HdEventProperty
{
    // Constructors.
    public HdEventPropertyInt( string name )
        : base ( name, eType.Int )
    {
        // A new int property reads 0 until it is set.
        m_value = 0;
    }

    // Methods to set the values
    public override void SetInt( int value )
    {
        m_value = value;
    }

    // Methods to increment the values
    public override void Increment( string value )
    {
        int intValue = 0;
        // 7 incremented by "3" gives 10. "3.5" fails to parse as an int, so nothing is added past
        // the assert.
        if ( !int.TryParse( value, out intValue ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}' increment: cannot convert '{1}' to an integer.",
                                                Name, value ) );
        }

        // Integer addition is unchecked by default, so int.MaxValue plus 1 wraps to int.MinValue
        // rather than throwing.
        m_value += intValue;
    }
    public override void Increment ( HdEventProperty propValue )
    {
        // The source is read through AsInt, so a float source hits the base assert and adds 0.
        m_value += propValue.AsInt();
    }

    // Methods to decrement the values
    public override void Decrement( string value )
    {
        int intValue = 0;
        if ( !int.TryParse( value, out intValue ) )
        {
            HdDebug.Assert( false, string.Format( "Property '{0}' decrement: cannot convert '{1}' to an integer.",
                                                 Name, value ) );
        }

        m_value -= intValue;
    }
        public override void Decrement ( HdEventProperty propValue )
    {
        // A non-int source likewise subtracts 0 after the base AsInt assert.
        m_value -= propValue.AsInt();
    }

    // Methods to return the values.
    public override string ToString()
    {
        return m_value.ToString();
    }
    public override int AsInt()
    {
        return m_value;
    }

    // Data
    int m_value;
}
