/*
 * Keeps event properties in one dictionary keyed by lowercase name. It applies create, set,
 * increment, decrement and compare requests whose values arrive as strings. Each value string is
 * first tried as a property name. If one matches, that property's value is used; otherwise the
 * target property parses the string itself. The static Register methods add the property condition
 * and action data types to the factories. HdEventManager builds a new manager on construction and
 * again on Reset, which drops all properties created before.
 */
using System;
using System.Collections.Generic;

// A whole bunch of properties, packaged with convenience methods, createble by data defined in HdEventData (much like a factory)
public class HdEventPropertyManager
{
    // Constructors
    public HdEventPropertyManager()
    {
        m_dict = new Dictionary<string, HdEventProperty>();
    }

    // Static methods.
    public static void RegisterConditions( HdEventConditionFactory factory )
    {
        // A second registration on the same factory trips its duplicate assert, and its
        // Dictionary.Add then throws on the repeated key.
        factory.Register( HdEventConditionComparePropertyData.TypeName, HdEventConditionComparePropertyData.Creator );
    }
    
    public static void RegisterActions( HdEventActionFactory factory )
    {
        factory.Register( HdEventActionCreatePropertyData.TypeName, HdEventActionCreatePropertyData.Creator );
        factory.Register( HdEventActionDecrementPropertyData.TypeName, HdEventActionDecrementPropertyData.Creator );
        factory.Register( HdEventActionIncrementPropertyData.TypeName, HdEventActionIncrementPropertyData.Creator );
        factory.Register( HdEventActionSetPropertyData.TypeName, HdEventActionSetPropertyData.Creator );
        factory.Register( HdEventActionDebugPropertyMessageData.TypeName, 
                         HdEventActionDebugPropertyMessageData.Creator );
    }

    // Methods to add properties.
    public void AddProperty( string name, HdEventProperty property )
    {
        // The name is stored as given, but GetProperty always lowercases lookups. A mixed-case
        // name added here is therefore never found.
        HdDebug.Assert( !m_dict.ContainsKey( name ), string.Format( "Property {0} already exists.", name ) );
        // Dictionary.Add throws ArgumentException on a duplicate key, even if the assert above
        // returns.
        m_dict.Add( name, property );
    }

    public void CreateProperty( string name, HdEventProperty.eType type, string defaultValue )
    {
        // All property names are converted to lowercase to ignore case. Strings are not converted.
        name = name.ToLower();

        HdDebug.Assert( !m_dict.ContainsKey( name ), string.Format( "Property {0} is already created.", name ) );
        HdEventProperty property = null;
        // An eType outside the three cases leaves property null.
        switch ( type )
        {
            case HdEventProperty.eType.Int:
                property = new HdEventPropertyInt( name );
                break;
            case HdEventProperty.eType.Float:
                property = new HdEventPropertyFloat( name );
                break;
            case HdEventProperty.eType.String:
                property = new HdEventPropertyString( name );
                break;
        }

        HdDebug.Assert( property != null, string.Format( "Unknown property typpe {0}.", type ) );
        // The default is resolved before the property is added, so it may name another property.
        // With a default of "maxlives", that property's value is copied; with "3", the text is
        // parsed. A default naming the new property itself is not found yet.
        SetProperty( property, defaultValue );

        AddProperty( name, property );
    }

    // Methods to set properties.
    public void SetProperty( string name, string value )
    {
        HdEventProperty prop = GetProperty( name );
        // If the assert returns with prop null, the call that follows dereferences null.
        HdDebug.Assert( prop != null, string.Format( "Property Manager: Failed to find property {0}.", name ) );

        SetProperty( prop, value );
    }

    // Methods to increment properties.
    public void IncrementProperty( string name, string value )
    {
        HdEventProperty prop = GetProperty( name );
        HdDebug.Assert( prop != null, string.Format( "Property Manager: Failed to find property {0}.", name ) );

        // Is the value another property?
        HdEventProperty valueProp = GetProperty( value );
        // A property name wins over parsing. IncrementProperty("score", "Bonus") adds the value of
        // property "bonus", while ("score", "10") parses 10 unless a property named "10" exists.
        if ( valueProp != null )
        {
            // The type check only asserts. If it returns, the increment still runs, and a
            // mismatched source yields 0 from its base accessor.
            AssertPropertiesAreSameType( prop, valueProp );
            prop.Increment( valueProp );
        }
        else
        {
            prop.Increment( value );
        }

    }

    // Methods to decrement properties.
    public void DecrementProperty( string name, string value )
    {
        HdEventProperty prop = GetProperty( name );
        HdDebug.Assert( prop != null, string.Format( "Property Manager: Failed to find property {0}.", name ) );

        // Is the value another property?
        HdEventProperty valueProp = GetProperty( value );
        if ( valueProp != null )
        {
            AssertPropertiesAreSameType( prop, valueProp );
            prop.Decrement( valueProp );
        }
        else
        {
            prop.Decrement( value );
        }
    }

    // Compare a property with a value.
    public bool CompareProperty( string name, HdMaths.Comparison comparison, string rhs )
    {
        HdEventProperty lhs = GetProperty( name );
        // A missing property makes the comparison false without asserting, unlike the set,
        // increment and decrement paths.
        if ( lhs == null )
        {
            return false;
        }

        // The right side is also tried as a property name first, so "lives" compares against that
        // property's value rather than the literal text.
        HdEventProperty rhsProp = GetProperty( rhs );
        if ( rhsProp != null )
        {
            AssertPropertiesAreSameType( lhs, rhsProp );
            return lhs.Compare( rhsProp, comparison );
        }
        else
        {
            return lhs.Compare( rhs, comparison );
        }
    }

    // Methods to get properties.
    public HdEventProperty GetProperty( string name )
    {
        // All property names are saved in lowercase. Strings are not saved this way.
        string lowerName = name.ToLower();

        HdEventProperty prop;
        // Lookup is exact on the lowercased key and gives null when nothing matches.
        if ( !m_dict.TryGetValue( lowerName, out prop ) )
        {
            return null;
        }

        return prop;
    }

    // Debug (optional) methods
    public void DebugMessage( string text, string properties )
    {
        // The names come from a comma list with each entry trimmed. Each is replaced by its
        // property's text, or "null" if no property matches. With text "{0} of {1}" and properties
        // "score, lives", the two values fill the placeholders.
        string[] names = HdUtils.SplitAndTrim( properties, new string[] { "," } );

        for ( int i = 0; i < names.Length; ++i )
        {
            string name = names[i];

            HdEventProperty prop = GetProperty( name );
            if ( prop != null )
            {
                names[i] = prop.ToString();
            }
            else
            {
                names[i] = "null";
            }
        }

        // The object[] cast passes each name as its own format argument instead of the whole array
        // as one.
        string output = string.Format( text, (object[])names );
    }

    // Private methods.
    private void AssertPropertiesAreSameType( HdEventProperty propLhs, HdEventProperty propRhs )
    {
        // Assert-only, so callers carry on even when the types differ.
        HdDebug.Assert( propLhs.Type == propRhs.Type,
                          string.Format( "Property type mismatch. Property '{0}' is type {1}. Proprty '{2}' is type {3}.",
                                          propLhs.Name, propLhs.Type, propRhs.Name, propRhs.Type ) );    
    }

    private void SetProperty( HdEventProperty prop, string value )
    {
        // Is this a property?
        HdEventProperty valueProp = GetProperty( value );
        if ( valueProp != null )
        {
            AssertPropertiesAreSameType( prop, valueProp );
            prop.Set( valueProp );
        }
        else
        {
            prop.Set( value );
        }
    }

    // Data
    Dictionary<string, HdEventProperty> m_dict;
}
