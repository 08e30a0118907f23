/*
 * Creates the shared update pump lazily on first access. It is a GameObject kept across scene
 * loads with an UpdatePumpBehaviour added, and the same instance is returned afterwards.
 */
using System;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public static class UpdatePump
	{
		private static IUpdatePump _instance;
		public static IUpdatePump Instance
		{
			get
			{
				if(_instance == null)
				{
					var go = new GameObject("ZZZ_MessagePump");
					UnityEngine.Object.DontDestroyOnLoad(go);
					_instance = go.AddComponent<UpdatePumpBehaviour>();
				}
				return _instance;
			}
		}
	}
}
