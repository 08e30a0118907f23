/*
 * Holds the serialized minimum and maximum delay of an event condition and converts them to and
 * from XML. ParseNode lets the base class read the shared fields first, then reads the "time" item
 * as a float range. EmitXml builds the shared node and adds "time" as "min,max" text.
 * CreateRunTimeEntity wraps this data in a DelayCondition. Creator makes instances through
 * ScriptableObject.CreateInstance, so the type must derive from ScriptableObject. Both delays
 * start at zero.
 */
using System;
using System.Globalization;
using System.Xml;
using UnityEngine;


public class DelayConditionData : HdEventConditionData
{
	//-------------------------------------------------------------------------
	// Attributes
	//-------------------------------------------------------------------------
	[SerializeField] protected float m_MinDelay;
	[SerializeField] protected float m_MaxDelay;


	//-------------------------------------------------------------------------
	// Getters/Setters
	//-------------------------------------------------------------------------
	public static string TypeName { get { return "Delay"; } }
	/// <summary>
	/// Returns the same text as the static TypeName, so the name can be read with or without an
	/// instance.
	/// </summary>
	public override string Type { get { return TypeName; } }

	public float MinDelay { get { return m_MinDelay; } set { m_MinDelay = value; } }
	public float MaxDelay { get { return m_MaxDelay; } set { m_MaxDelay = value; } }
	

	//-------------------------------------------------------------------------
	// Construction / Destruction
	//-------------------------------------------------------------------------
	public DelayConditionData()
	{
		SharedInit();
	}


	//-------------------------------------------------------------------------
	// Instance Methods - Factory
	//-------------------------------------------------------------------------
	public static DelayConditionData Creator()
	{
		return ScriptableObject.CreateInstance<DelayConditionData>();
	}


	//-------------------------------------------------------------------------
	// Instance Methods - XML
	//-------------------------------------------------------------------------
	/**
	 * Generates the runtime object.
	 */
	public override HdEventCondition CreateRunTimeEntity()
	{
		return new DelayCondition(this);
	}


	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);

		// The out arguments write straight into the serialized fields, so the parsed range
		// replaces whatever was set before.
		HdXmlUtils.GetFloatRange(node, "time", out m_MinDelay, out m_MaxDelay);
	}


	public override XmlNode EmitXml(XmlDocument xmlDoc)
	{
		// EmitXmlCommon supplies the node with the shared fields, and the time item is appended to
		// it.
		XmlNode node = EmitXmlCommon(xmlDoc);
		
		// ToString uses the invariant culture, so the decimal separator never adds extra commas
		// to this "min,max" text.
		HdXmlUtils.AddItem(node, xmlDoc, "time", m_MinDelay.ToString(CultureInfo.InvariantCulture) + "," + m_MaxDelay.ToString(CultureInfo.InvariantCulture));

		return node;
	}


	//-------------------------------------------------------------------------
	// Instance Methods
	//-------------------------------------------------------------------------
	public override string GetDebugText()
	{
		// This condition gives no debug text and returns an empty string.
		return String.Empty;
	}
	

	//-------------------------------------------------------------------------
	// Private
	//-------------------------------------------------------------------------
	private void SharedInit()
	{
		// Zero matches the default of an unset float, so a fresh instance has a 0..0 range.
		m_MinDelay = 0;
		m_MaxDelay = 0;
	}
}
