/*
 * Event-action data holding three on/off flags for post-processing, depth of field and vignetting,
 * read from and written to the active, depthoffield and vignetting XML elements, and turned into a
 * PostProcessActiveAction.
 */
using System;
using System.Xml;
using UnityEngine;

public class PostProcessActiveData : HdEventActionData
{
	/// <summary>
	/// All three default to false, both as fields and when an element is missing, so a bare node
	/// makes the action switch post-processing off for its duration.
	/// </summary>
	[SerializeField] private bool m_Active;
	[SerializeField] private bool m_DepthOfField;
	[SerializeField] private bool m_Vignetting;
	
	public PostProcessActiveData() : base()
	{
	
	}
	
    public static PostProcessActiveData Creator()
    {
        return ScriptableObject.CreateInstance<PostProcessActiveData>();
    }
	
	public override HdEventAction CreateRunTimeEntity()
	{
		return new PostProcessActiveAction(this);
	}
	
	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);

		m_Active = HdXmlUtils.GetBool(node, "active",false);
		m_DepthOfField = HdXmlUtils.GetBool(node, "depthoffield",false);
		m_Vignetting = HdXmlUtils.GetBool(node, "vignetting",false);
		
	}
	
	public override XmlNode EmitXml(XmlDocument xmlDoc)
    {
        XmlNode node = EmitXmlCommon(xmlDoc);
		
		HdXmlUtils.AddItem(node, xmlDoc, "active", m_Active);
		HdXmlUtils.AddItem(node, xmlDoc, "depthoffield", m_DepthOfField);
		HdXmlUtils.AddItem(node, xmlDoc, "vignetting", m_Vignetting);
		
		return node;
	}
	
	public static string TypeName { get { return "PostProcessActive"; } }	
	public override string Type { get { return TypeName; } }
	
	public bool Active { get { return m_Active; } }
	public bool DepthOfField { get { return m_DepthOfField; } }
	public bool Vignetting { get { return m_Vignetting; } }
	
	protected override void DebugBuildText()
	{
		
	}
}
