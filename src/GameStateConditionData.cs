/*
 * Holds the serialized game-state name of an event condition; the field carries DropdownAttribute
 * with the GameStates list, which offers EGameState names. ParseNode lets the base class read the
 * shared fields, then reads the "state" item. EmitXml builds the shared node and writes the name
 * back under the same key. CreateRunTimeEntity hands this data to a GameStateCondition, which
 * turns the name into an EGameState when it starts. Creator makes instances through
 * ScriptableObject.CreateInstance.
 */
using System;
using System.Xml;
using UnityEngine;


public class GameStateConditionData : HdEventConditionData
{
	//-------------------------------------------------------------------------
	// Attributes
	//-------------------------------------------------------------------------
	[SerializeField][Dropdown(DropdownAttribute.Type.GameStates)] protected string m_State;


	//-------------------------------------------------------------------------
	// Getters/Setters
	//-------------------------------------------------------------------------
	public static string TypeName { get { return "GameState"; } }
	/// <summary>
	/// Returns the same text as the static TypeName, so the name can be read with or without an
	/// instance.
	/// </summary>
	public override string Type { get { return TypeName; } }
	/// <summary>
	/// The state is kept as text, not EGameState; GameStateCondition.Start targets None when the
	/// text does not parse.
	/// </summary>
	public string State { get { return m_State; } set { m_State = value; } }
	

	//-------------------------------------------------------------------------
	// Construction / Destruction
	//-------------------------------------------------------------------------
	public GameStateConditionData()
	{
		SharedInit();
	}


	//-------------------------------------------------------------------------
	// Instance Methods - Factory
	//-------------------------------------------------------------------------
	public static GameStateConditionData Creator()
	{
		return ScriptableObject.CreateInstance<GameStateConditionData>();
	}


	//-------------------------------------------------------------------------
	// Instance Methods - XML
	//-------------------------------------------------------------------------
	/**
	 * Generates the runtime object.
	 */
	public override HdEventCondition CreateRunTimeEntity()
	{
		return new GameStateCondition(this);
	}


	public override void ParseNode(XmlNode node)
	{
		base.ParseNode(node);

		// If the node has no "state" item, the name falls back to an empty string, the same as a
		// new instance.
		m_State = HdXmlUtils.GetString(node, "state", string.Empty);
	}


	public override XmlNode EmitXml(XmlDocument xmlDoc)
	{
		XmlNode node = EmitXmlCommon(xmlDoc);
		
		// Written as the raw stored text, so a name that was never set is emitted as an empty
		// value.
		HdXmlUtils.AddItem(node, xmlDoc, "state", m_State);

		return node;
	}


	//-------------------------------------------------------------------------
	// Instance Methods
	//-------------------------------------------------------------------------
	public override string GetDebugText()
	{
		return String.Empty;
	}
	

	//-------------------------------------------------------------------------
	// Private
	//-------------------------------------------------------------------------
	private void SharedInit()
	{
		// An empty name is the starting value until ParseNode or the State setter replaces it.
		m_State = "";
	}
}
