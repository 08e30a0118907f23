/*
 * Event-condition data naming a camera-manager state by string, parsed from and emitted to the
 * state XML element; it builds the CameraStateCondition that turns the name into an enum.
 */
using UnityEngine;
using System;
using System.Xml;

public class CameraStateConditionData : HdEventConditionData
{
	[Dropdown(DropdownAttribute.Type.CameraStates)]
    [SerializeField] protected string m_State;

    /// <summary>
    /// SharedInit sets the state to an empty string, the same value ParseNode uses when the element
    /// is missing; the condition cannot parse that as a state and falls back to -1.
    /// </summary>
    public CameraStateConditionData() : base()
    {
        SharedInit();
    }
    public static CameraStateConditionData Creator()
    {
        return ScriptableObject.CreateInstance<CameraStateConditionData>();
    }
	
	public override HdEventCondition CreateRunTimeEntity()
	{
		return new CameraStateCondition(this);
	}
	
	public override void ParseNode(XmlNode node)
    {
        base.ParseNode(node);
		m_State = HdXmlUtils.GetString(node, "state",string.Empty);
    }
	
	public override XmlNode EmitXml(XmlDocument xmlDoc)
    {
        XmlNode node = EmitXmlCommon(xmlDoc);
		HdXmlUtils.AddItem(node, xmlDoc, "state", m_State);
		return node;
	}

    public override string GetDebugText()
    {
       return string.Empty;
    }
	
	public static string TypeName { get { return "CameraState"; } }	
	public override string Type { get { return TypeName; } }
	public string State { get{return m_State;} set{m_State = value;} }
	
	private void SharedInit()
    {
		m_State = string.Empty;
    }

}
