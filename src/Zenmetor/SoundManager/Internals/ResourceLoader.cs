using System;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// Loads with Resources. An asset path such as "Assets/Resources/Conf/SoundManager/Config.asset"
	/// is taken from after its Resources folder and without its extension ("Conf/SoundManager/Config");
	/// a path without them is a resource path already.
	/// </summary>
	public class ResourceLoader : IResourceLoader
	{
		private const string RESOURCES_FOLDER = "Resources/";

		public UnityEngine.Object Load(string path, Type type)
		{
			int folder = path.LastIndexOf(RESOURCES_FOLDER, StringComparison.Ordinal);
			if (folder >= 0)
			{
				path = path.Substring(folder + RESOURCES_FOLDER.Length);
			}
			int extension = path.LastIndexOf('.');
			if (extension > path.LastIndexOf('/'))
			{
				path = path.Substring(0, extension);
			}
			return Resources.Load(path, type);
		}
	}
}
