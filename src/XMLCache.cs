/*
 * Loads XML text assets from Unity Resources by path, parses them and keeps each parsed document
 * in a static cache shared by all callers until Clear is called.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class XMLCache 
{
    static Dictionary<string, XmlDocument> documents = new Dictionary<string, XmlDocument>();
    public static XmlDocument GetXMLDocument(string path)
    {
        XmlDocument xmlDocument = null;
        if (documents.ContainsKey(path))
        {
            xmlDocument = documents[path];
        }
        else
        {
            Object asset = Resources.Load(path);
            TextAsset textAsset = asset as TextAsset;
            // A missing or non-text asset yields null and nothing is cached, so a later call tries
            // the load again.
            if (textAsset != null)
            {
                xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                try
                {
                    xmlDocument.LoadXml(textAsset.text);
                    documents[path] = xmlDocument;
                }
                catch (XmlException xmlException)
                {
                    // A parse error is logged and gives null without being cached.
                    Debug.Log(xmlException.Message);
                    xmlDocument = null;
                }
            }
        }
        return xmlDocument;
    }
    public static void Clear()
    {
        documents.Clear();
    }
}
