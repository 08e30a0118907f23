/*
 * Configures components on its own GameObject from an XML resource when Awake runs. XMLConfigPath
 * holds a Resources path and an XPath joined by a literal '.xml'; the document comes from
 * XMLCache, and the selected node drives PopulateFromNode. Each attribute or child element named
 * Component.member targets a public member of the single component of that type. Attributes are
 * converted from their string value into a field or property, while child elements are
 * deserialized whole into a field. Missing types, components, members or nodes are logged when
 * DebugLogging is on and then skipped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class XMLConfigurator : MonoBehaviour
{
    private bool _Awaken = false;
    static bool DebugLogging = false;

    static void Log( string s )
    {
        if( DebugLogging )
            Debug.Log( s );
    }

    public bool Awaken{ get{ return this._Awaken; } }

    void Awake()
    {
        if( this.Awaken )
            return;

        string[] splitXMLConfigPath = this.XMLConfigPath.Split( new string[]{".xml"}, StringSplitOptions.None );
        Log( "splitXMLConfigPath.Length: " + splitXMLConfigPath.Length );
        if( splitXMLConfigPath.Length == 2 )
        {
            string xmlDocumentPath = splitXMLConfigPath[0];
            Log( "xmlDocumentPath: " + xmlDocumentPath );

            XmlDocument xmlDocument = XMLCache.GetXMLDocument( xmlDocumentPath );
            if( xmlDocument != null )
            {
                Log( "xmlDocument: " + xmlDocument.ToString() );

                string xPath = splitXMLConfigPath[1];
                Log( "xPath: " + xPath );

                XmlNode node = xmlDocument.SelectSingleNode(xPath);
                if(node != null)
                {
                    this.PopulateFromNode( node );
                }
                else
                {
                    Log( "Failed to find node by: " + xPath );
                }
            }
            else
            {
                Log( "Failed to load xmlDocument" );
            }
        }
    }

    /// <summary>
    /// FormatterConverter converts with Convert.ChangeType under the invariant culture, so '1.5'
    /// becomes 1.5 for a float member whatever the device locale.
    /// </summary>
    public static object ConvertToType( object value, Type t )
    {
        var formConvert = new FormatterConverter();
        return formConvert.Convert( value, t );
    }

    /// <summary>
    /// The type is looked up by name as written in the executing assembly first, then as
    /// 'UnityEngine.' plus the name in Unity's assembly, so 'Rigidbody.mass' reaches
    /// UnityEngine.Rigidbody; a public field of that name takes precedence over a property.
    /// </summary>
    public virtual void PopulateFieldFromAttribute( string componentName, string fieldName, XmlNode attribute )
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        Type componentType = executingAssembly.GetType(componentName);
        if( componentType == null )
        {
            executingAssembly = Assembly.GetAssembly(typeof(UnityEngine.Object));
            componentType = executingAssembly.GetType("UnityEngine." + componentName);
            string s = "assembly: " + executingAssembly.ToString();
            Log( s );
        }
            
        if( componentType != null )
        {
            Component[] components = this.GetComponents(componentType);
            // Exactly one matching component must exist on this GameObject; with none or several,
            // the member is left untouched.
            if(components.Length == 1)
            {
                var component = components[0];
                var fieldInfo = componentType.GetField( fieldName );
                if( fieldInfo != null )
                {
                    Log( "fieldInfo.FieldType: " + fieldInfo.FieldType.ToString() );

                    object value = ConvertToType( attribute.Value, fieldInfo.FieldType );
                    if( value != null )
                        fieldInfo.SetValue( component, value );
                }
                else
                {
                    var propertyInfo = componentType.GetProperty( fieldName );
                    if( propertyInfo != null )
                    {
                        Log( "propertyInfo.PropertyType: " + propertyInfo.PropertyType.ToString() );

                        object value = ConvertToType( attribute.Value, propertyInfo.PropertyType );
                        if( value != null )
                                propertyInfo.SetValue( component, value, null );
                    }
                    else
                    {
                        Log( "field/property " + fieldName + " not found" );
                    }
                }
            }
            else
            {
                Log( "component " + componentType.ToString() + " not found" );
            }
        }
        else
        {
            Log( "type " + componentName + " not found" );
        }
    }

    /// <summary>
    /// Attribute names are split on every dot and need exactly two pieces, so a namespaced type
    /// such as Racing.LedFlipper cannot be addressed, and names with no dot are ignored.
    /// </summary>
    public virtual void PopulateFromAttributes( XmlNode node )
    {
        XmlAttributeCollection attributes = node.Attributes;
        foreach( XmlNode attribute in attributes )
        {
            Log( "attribute: " + attribute.Name );
            var splitAttributeName = attribute.Name.Split( '.' );
            if( splitAttributeName.Length == 2 )
            {
                string componentName = splitAttributeName[0];
                string fieldName = splitAttributeName[1];

                Log( "componentName: " + componentName );
                Log( "fieldName: " + fieldName );

                this.PopulateFieldFromAttribute( componentName, fieldName, attribute );
            }
        }
    }

    /// <summary>
    /// The root is overridden to the node's own name, so an element like &lt;Foo.bar&gt; is read as
    /// the member's type without the serializer expecting that type's default root element; the
    /// node's outer XML is re-encoded as UTF-8 for the stream.
    /// </summary>
    public static object DeserializeFromNode( XmlNode node, Type t )
    {
        XmlSerializer serializer = new XmlSerializer(t, new XmlRootAttribute( node.Name ));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(node.OuterXml));
        object result = serializer.Deserialize(stream);
        Log( "result: " + result.ToString() );
        return result;
    }

    /// <summary>
    /// Unlike the attribute path, this looks only in the executing assembly and only at fields,
    /// with no UnityEngine fallback and no properties, and it logs nothing when a lookup fails.
    /// </summary>
    public virtual void PopulateFieldFromChildNode( string componentName, string fieldName, XmlNode child )
    {
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        Type componentType = executingAssembly.GetType(componentName);
            
        if( componentType != null )
        {
            Component[] components = this.GetComponents(componentType);
            if(components.Length == 1)
            {
                var component = components[0];
                var fieldInfo = componentType.GetField( fieldName );
                if( fieldInfo != null )
                {
                    Log( "fieldInfo.FieldType: " + fieldInfo.FieldType.ToString() );
                    object value = XMLConfigurator.DeserializeFromNode( child, fieldInfo.FieldType );
                    if( value != null )
                        fieldInfo.SetValue( component, value );
                }
            }
        }
    }

    public virtual void PopulateFromChildNodes( XmlNode node )
    {
        XmlNodeList children = node.ChildNodes;
        // ChildNodes also yields text and comment nodes; their names, such as #text, contain no
        // dot, so they are skipped.
        foreach( XmlNode child in children )
        {
            Log( "child: " + child.Name );
            var splitChildName = child.Name.Split( '.' );
            if( splitChildName.Length == 2 )
            {
                string componentName = splitChildName[0];
                string fieldName = splitChildName[1];
                Log( "componentName: " + componentName );
                Log( "fieldName: " + fieldName );
                this.PopulateFieldFromChildNode( componentName, fieldName, child );
            }
        }
    }

    /// <summary>
    /// Attributes are applied before child elements, so a child element that targets the same field
    /// overwrites the value set from an attribute.
    /// </summary>
    public virtual void PopulateFromNode( XmlNode node )
    {
        Log( "node: " + node.ToString() );
        this.PopulateFromAttributes( node );
        this.PopulateFromChildNodes( node );
    }

    public string XMLConfigPath;
}
