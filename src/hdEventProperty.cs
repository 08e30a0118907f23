/*
 * Holds a named, typed value for the event system. Set and Compare dispatch on the stored type: a
 * string argument is parsed to an int or a float, and a property argument is read through the As
 * accessor of this property's own type. The value itself lives in subclasses. Every virtual Set,
 * As, Increment and Decrement here only asserts and returns a default. A subclass overrides just
 * the members of its own type, so any call made with the wrong type ends in one of these asserts.
 */
using System;

// Base property class.
public class HdEventProperty
{
    // Property data.
    public enum eType 
    { 
        Int,
        String,
        Float,
    };

    // Constructors
    public HdEventProperty( string name, eType type )
    {
        // Name and type are fixed at construction, and neither has a setter.
        m_name = name;
        m_type = type;
    }

    // Properties.
    public string Name
    {
        get { return m_name; }
    }
    public eType Type
    {
        get { return m_type; }
    }

    // Methods.
    public void Set( string value )
    {
        switch ( m_type )
        {
            case eType.Int:
            {
                int intValue = 0;
                // Uses default integer parsing, so "12" gives 12, while "1.5" or "abc" fail and
                // leave intValue at 0. That 0 is stored if execution continues past the assert.
                if ( !int.TryParse( value, out intValue ) )
                {
                    HdDebug.Assert( false, string.Format( "Property '{0}' set: cannot convert '{1}' to an {2}.",
                                                        Name, value, eType.Int ) );
                }
                SetInt( intValue );
            }
            break;
            case eType.Float:
            {
                float floatValue = 0.0f;
                // float.TryParse uses the current culture's decimal separator, so "1.5" can fail
                // under a culture that uses a comma. On failure floatValue is 0.
                if ( !float.TryParse( value, out floatValue ) )
                {
                    HdDebug.Assert( false, string.Format( "Property '{0}' set: cannot convert '{1}' to an {2}.",
                                                        Name, value, eType.Float ) );
                }
                SetFloat( floatValue );
            }
            break;
            case eType.String:
            {
                // Strings are stored as given, with no parsing or case change.
                SetString( value );
            }
            break;
            default:
                HdDebug.Assert( false, string.Format( "Set {0} is not supported.", m_type ) );
            break;
        }
    }

    // Set the value
    public void Set( HdEventProperty propValue )
    {
        // The source is read through this property's own type, not the source's type. An Int
        // target with a float source calls AsInt on the float subclass, which falls to the
        // asserting base AsInt and yields 0.
        switch ( m_type )
        {
            case eType.Int:
              SetInt( propValue.AsInt() );
              break;
            case eType.Float:
              SetFloat( propValue.AsFloat() );
              break;
            case eType.String:
              SetString( propValue.AsString() );
              break;
            default:
                HdDebug.Assert( false, string.Format( "Set {0} is not supported.", m_type ) );
                break;
        }
    }

    // Compare
    public bool Compare( string rhs, HdMaths.Comparison comparison )
    {
        // The property's value is always the left operand. An int property holding 5, compared
        // with rhs "3", compares 5 against 3.
        switch ( m_type )
        {
            case eType.Int:
            {
                int intRHS = 0;
                if ( !int.TryParse( rhs, out intRHS ) )
                {
                    HdDebug.Assert( false, string.Format( "Property '{0}' compare: cannot convert '{1}' to an {2}.",
                                                        Name, rhs, eType.Int ) );
                }
                // If rhs did not parse, the comparison runs against 0.
                return HdMaths.Compare<int>( AsInt(), comparison, intRHS );
            }
            case eType.Float:
            {
                float floatRHS = 0.0f;
                if ( !float.TryParse( rhs, out floatRHS ) )
                {
                    HdDebug.Assert( false, string.Format( "Property '{0}' compare: cannot convert '{1}' to a {2}.",
                                                        Name, rhs, eType.Float ) );
                }
                return HdMaths.Compare<float>( AsFloat(), comparison, floatRHS );
            }
            
            case eType.String:
                // String values are compared without any parsing.
                return HdMaths.Compare<string>( AsString(), comparison, rhs );
            
            default:
                HdDebug.Assert( false, string.Format( "Compare {0} is not supported.", m_type ) );
                return false;
        }
    }

    // Compare
    public bool Compare( HdEventProperty rhs, HdMaths.Comparison comparison )
    {
        // As in Set(HdEventProperty), rhs is read with this property's type, so a mismatched rhs
        // hits the base accessor's assert and compares against its default.
        switch ( m_type )
        {
            case eType.Int:
              return HdMaths.Compare<int>( AsInt(), comparison, rhs.AsInt() );
            case eType.Float:
              return HdMaths.Compare<float>( AsFloat(), comparison, rhs.AsFloat() );
            case eType.String:
              return HdMaths.Compare<string>( AsString(), comparison, rhs.AsString() );
            default:
                HdDebug.Assert( false, string.Format( "Compare {0} is not supported.", m_type ) );
                break;
        }

        // Reached only through the default case.
        return false;
    }

    // Methods to return the value as a certain type.
    public virtual int AsInt()
    {
        // Only HdEventPropertyInt overrides this. For any other type it asserts and answers 0.
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.Int, m_type ) );
        return 0;
    }
    public virtual float AsFloat()
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.Float, m_type ) );
        return 0.0f;
    }
    public virtual string AsString()
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.String, m_type ) );
        return string.Empty;
    }

    // --- Property Value Manipulation ---
    //
    // Methods to set the value.
    //
    public virtual void SetInt( int value )
    {
        // Only the int subclass overrides this. Elsewhere the value is left unchanged.
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.Int, m_type ) );
    }
    public virtual void SetFloat( float value )
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.Float, m_type ) );
    }
    public virtual void SetString( string value )
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Cannot be used as an {1}. It's type is {2}.", 
                                             m_name, eType.String, m_type ) );
    }
    //
    // Methods to increment the value.
    //
    public virtual void Increment( HdEventProperty propValue )
    {
        // The int and float subclasses override Increment and Decrement. A string property lands
        // on these asserts and keeps its value.
        HdDebug.Assert( false, string.Format( "Property {0}: Increment for type {1} is unsupported.", m_name, m_type ) );
    }
    public virtual void Increment( string value )
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Increment for type {1} is unsupported.", m_name, m_type ) );
    }
    //
    // Methods to decrement the value.
    //
    public virtual void Decrement( HdEventProperty propValue )
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Decrement for type {1} is unsupported.", m_name, m_type ) );
    }
    public virtual void Decrement( string value )
    {
        HdDebug.Assert( false, string.Format( "Property {0}: Decrement for type {1} is unsupported.", m_name, m_type ) );
    }


    // Data.
    private string  m_name;
    private eType   m_type;
}
