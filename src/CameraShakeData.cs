/*
 * Event-action data for a camera flinch and shake: stores the flinch and shake settings,
 * round-trips them through XML elements, and creates a CameraShakeAction, which reads Shake,
 * ShakeTime, ShakeFreq and ShakeAmplitude from it. The remaining fields are stored, parsed,
 * emitted and exposed within this class.
 */
using System;
using System.Xml;
using UnityEngine;

public class CameraShakeData : HdEventActionData
{
	/// <summary>
	/// Field initializers match the ParseNode defaults, so a freshly created asset and one parsed
	/// from a node with no elements carry the same values, for example a 0.3 second shake at
	/// amplitude 0.055 and frequency 50.
	/// </summary>
	[SerializeField] private bool m_Flinch =false;
	[SerializeField] private float m_FlinchTime = .5f;
	[SerializeField] private Vector3 m_FlinchAngles = new Vector3(1, 1, 0);
	
	[SerializeField] private bool m_Shake = false;
	[SerializeField] private Vector3 m_ShakeDirection = new Vector3(1, 1, 0);
	
	[SerializeField] private float m_ShakeTime = .3f;
	[SerializeField] private float m_ShakeAmplitude = 0.055f;
	[SerializeField] private float m_ShakeFrequency = 50f;
	[SerializeField] private float m_ShakeDecrease = 2.5f;
	
	public CameraShakeData() : base()
	{
	
	}
	
	public static CameraShakeData Creator()
    {
        return ScriptableObject.CreateInstance<CameraShakeData>();
    }
	
	public override HdEventAction CreateRunTimeEntity()
	{
		return new CameraShakeAction(this);
	}
	
	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);
		
		// Element names here must match the ones EmitXml writes; several are shortened and differ
		// from the field names, such as shakeampl, shakefreq and shakedec.
		m_Flinch = HdXmlUtils.GetBool(node, "flinch",false);
		m_FlinchTime = HdXmlUtils.GetFloat(node, "flinchtime",.5f);
		m_FlinchAngles = HdXmlUtils.GetVector3(node, "flinchangles",new Vector3(1, 1, 0));
		
		// shake defaults to false, so a node without it produces an action whose Start does not
		// shake the camera.
		m_Shake =HdXmlUtils.GetBool(node, "shake",false);
		m_ShakeDirection = HdXmlUtils.GetVector3(node, "shakedirection",new Vector3(1, 1, 0));
		m_ShakeTime = HdXmlUtils.GetFloat(node, "shaketime",.3f);
		m_ShakeAmplitude = HdXmlUtils.GetFloat(node, "shakeampl",0.055f);
		m_ShakeFrequency = HdXmlUtils.GetFloat(node, "shakefreq",50f);
		m_ShakeDecrease = HdXmlUtils.GetFloat(node, "shakedec",2.5f);
		
	}
	
	/// <summary>
	/// Every setting is written unconditionally, after the common element data that EmitXmlCommon
	/// produces.
	/// </summary>
	public override XmlNode EmitXml(XmlDocument xmlDoc)
    {
        XmlNode node = EmitXmlCommon(xmlDoc);
		
		HdXmlUtils.AddItem(node, xmlDoc, "flinch", m_Flinch);
		HdXmlUtils.AddItem(node, xmlDoc, "flinchangles", m_FlinchAngles);
		HdXmlUtils.AddItem(node, xmlDoc, "flinchtime", m_FlinchTime);
		
		HdXmlUtils.AddItem(node, xmlDoc, "shake", m_Shake);
		HdXmlUtils.AddItem(node, xmlDoc, "shakedirection", m_ShakeDirection);
		HdXmlUtils.AddItem(node, xmlDoc, "shaketime", m_ShakeTime);
		HdXmlUtils.AddItem(node, xmlDoc, "shakeampl", m_ShakeAmplitude);
		HdXmlUtils.AddItem(node, xmlDoc, "shakefreq", m_ShakeFrequency);
		HdXmlUtils.AddItem(node, xmlDoc, "shakedec", m_ShakeDecrease);
		
		return node;
	}
	
	public static string TypeName { get { return "CameraShake"; } }	
	public override string Type { get { return TypeName; } }
	
	public bool Flinch { get { return m_Flinch; } }
	public float FlinchTime { get { return m_FlinchTime; } }
	public Vector3 FlinchAngles { get { return m_FlinchAngles; } }
	
	public bool Shake { get { return m_Shake; } }
	public Vector3 ShakeDirection { get { return m_ShakeDirection; } }
	public float ShakeTime { get { return m_ShakeTime; } }
	public float ShakeAmplitude { get { return m_ShakeAmplitude; } }
	public float ShakeFreq { get { return m_ShakeFrequency; } }
	public float ShakeDecrease { get { return m_ShakeDecrease; } }
	
	protected override void DebugBuildText()
	{
		
	}
}
