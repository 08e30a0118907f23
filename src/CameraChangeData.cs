/*
 * Event-action data for switching the camera onto a path: holds a camera id, a list of path names,
 * an offset and a look-at-player flag, reads them from an XML node and writes them back, and
 * builds a CameraChangeAction that passes this object to the camera manager.
 */
using System;
using System.Xml;
using UnityEngine;

public class CameraChangeData : HdEventActionData
{
	[SerializeField] private string m_CameraId = string.Empty;
	
	[Dropdown(DropdownAttribute.Type.CameraPaths)]
    [SerializeField] private string[] m_CameraPath;
	[SerializeField] private Vector3 m_PathOffset = new Vector3(0, 0, 0);
	
	[SerializeField] private bool m_LookAtPlayer;
	
	public CameraChangeData() : base()
	{
	
	}
    public static CameraChangeData Creator()
    {
        return ScriptableObject.CreateInstance<CameraChangeData>();
    }
	
	public override HdEventAction CreateRunTimeEntity()
	{
		return new CameraChangeAction(this);
	}
	
	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);
		
		m_CameraId = HdXmlUtils.GetString(node, "camera_id", string.Empty);

		// A missing camera_path element leaves the array null rather than empty.
		m_CameraPath = HdXmlUtils.GetStringArray(node, "camera_path",null);
		m_PathOffset = HdXmlUtils.GetVector3(node, "path_offset",new Vector3(0, 0, 0));
		m_LookAtPlayer = HdXmlUtils.GetBool(node, "lookat_player",false);
	}
	
	public override XmlNode EmitXml(XmlDocument xmlDoc)
    {
        XmlNode node = EmitXmlCommon(xmlDoc);

        HdXmlUtils.AddItem(node, xmlDoc, "camera_id", m_CameraId);
		
		HdXmlUtils.AddItem(node, xmlDoc, "path_offset", m_PathOffset);
		
		HdXmlUtils.AddItem(node, xmlDoc, "lookat_player", m_LookAtPlayer);
		
		// A null path list writes no camera_path element at all, so a later ParseNode gets its
		// null default back; otherwise the names go out as one comma-joined string.
		if (m_CameraPath != null )
        {
            string sEmit = String.Join(",", m_CameraPath);
            HdXmlUtils.AddItem(node, xmlDoc, "camera_path", sEmit);
        }
        return node;
    }
	
	public static string TypeName { get { return "CameraChange"; } }	
	public override string Type { get { return TypeName; } }
	
	public string CameraId { get { return m_CameraId; } }
	public string[] CameraPath { get { return m_CameraPath; } }
	public Vector3 PathOffset { get { return m_PathOffset; } }	
	public bool LookAtPlayer { get { return m_LookAtPlayer; } }

	
	protected override void DebugBuildText()
	{
		
	}
}
