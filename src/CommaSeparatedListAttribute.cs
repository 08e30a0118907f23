/*
 * Unity property attribute that stores a System.Type given to its constructor; the Type property
 * has a private setter, so it stays fixed after construction, and a null argument is stored as
 * given.
 */
using UnityEngine;
using System;

	public class CommaSeparatedListAttribute : PropertyAttribute
	{
		//-------------------------------------------------------------------------
		// Getters/Setters
		//-------------------------------------------------------------------------
		public Type Type { get; private set; }


		//-------------------------------------------------------------------------
		// Construction / Destruction
		//-------------------------------------------------------------------------
		public CommaSeparatedListAttribute(Type type)
		{
			Type = type;
		}
	}
