/*
 * Event-action data for cycling through several camera paths: holds a camera id, the path names
 * and an offset, round-trips them through XML, and creates a MultiCameraChangeAction that passes
 * this object plus a path index to the camera manager.
 */
using System;
using System.Xml;
using UnityEngine;

public class MultiCameraChangeData : HdEventActionData
{
	[SerializeField] private string m_CameraId = string.Empty;
	
	[Dropdown(DropdownAttribute.Type.CameraPaths)]
	[SerializeField] private string[] m_CameraPaths;
	[SerializeField] private Vector3 m_PathOffset = new Vector3(0, 0, 0);
	
	public MultiCameraChangeData() : base()
	{
	
	}
    public static MultiCameraChangeData Creator()
    {
        return ScriptableObject.CreateInstance<MultiCameraChangeData>();
    }
	
	public override HdEventAction CreateRunTimeEntity()
	{
		return new MultiCameraChangeAction(this);
	}
	
	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);
		
		m_CameraId = HdXmlUtils.GetString(node, "camera_id", string.Empty);
		m_PathOffset = HdXmlUtils.GetVector3(node, "path_offset",new Vector3(0, 0, 0));

		// The element is camera_paths, plural, unlike camera_path in CameraChangeData; a missing
		// element leaves the array null, and the action then activates no path.
		m_CameraPaths = HdXmlUtils.GetStringArray(node, "camera_paths",null);
		
		
	}
	
	public override XmlNode EmitXml(XmlDocument xmlDoc)
    {
        XmlNode node = EmitXmlCommon(xmlDoc);

        HdXmlUtils.AddItem(node, xmlDoc, "camera_id", m_CameraId);
		HdXmlUtils.AddItem(node, xmlDoc, "path_offset", m_PathOffset);

		// A null list is left out of the XML so that parsing gives null back.
		if (m_CameraPaths != null )
        {
            string sEmit = String.Join(",", m_CameraPaths);
            HdXmlUtils.AddItem(node, xmlDoc, "camera_paths", sEmit);
        }
        return node;
    }
	
	public static string TypeName { get { return "MultiCameraChange"; } }	
	public override string Type { get { return TypeName; } }
	
	public string CameraId { get { return m_CameraId; } }
	public string[] CameraPaths { get { return m_CameraPaths; } }
	public Vector3 PathOffset { get { return m_PathOffset; } }	

	
	protected override void DebugBuildText()
	{
		
	}
}
