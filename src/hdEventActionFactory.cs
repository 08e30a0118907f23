using System;
using System.Collections.Generic;

/// <summary>
/// Generic factory class.
/// </summary>
public class HdEventActionFactory
{
    public delegate HdEventActionData CreateDelegate();

    // Constructors
    public HdEventActionFactory()
    {
        mFactory = new Dictionary<int, CreateDelegate>();
        mTypes = new List<string>();
    }

    // registration
    public void Register( string type, CreateDelegate creator )
    {
        // Entries are keyed by the string's hash code, so two distinct names with equal hashes
        // would be reported as duplicates. The type list keeps registration order for GetType.
        int hash = type.GetHashCode();
        HdDebug.Assert( !mTypes.Contains( type ), string.Format( "Factory: '{0}' already registered.", type ) );
        HdDebug.Assert( !mFactory.ContainsKey( hash ), string.Format( "Factory: '{0}' already registered.", type ) );
        mFactory.Add( hash, creator );
        mTypes.Add( type );
    }

    // Create an entity of the specified type
    public HdEventActionData Create( string type )
    {
        // A null or empty type means there is no action, and is not an error.
        if ( string.IsNullOrEmpty( type ) )
        {
            return null;
        }

        int hash = type.GetHashCode();
        CreateDelegate creator = null;
        if ( !mFactory.TryGetValue( hash, out creator ) )
        {
            // A common error is to include an entity in the game play database that has not been registered with
            // the factory.  
            HdDebug.Assert( false, string.Format( "Cannot create data '{0}' with factory {1} as it isn't registered.", type, GetType() ) );
            return null;
        }

        // The creator runs on every call, so each event gets its own data instance.
        HdEventActionData entity = creator();
        return entity;
    }

    // Debug methods which allow one to print out what events the generic factory has
    public string GetType( int index )
    {
        // Throws an ArgumentOutOfRangeException unless 0 <= index < TypeCount.
        return mTypes[ index ];
    }
    public int TypeCount
    {
        get { return mTypes.Count; }
    }

    // Data
    Dictionary<int, CreateDelegate> mFactory;   // Maps the event name to the instantiable class instance
    List<string> mTypes;                        // Mapping to indexed type.
}
