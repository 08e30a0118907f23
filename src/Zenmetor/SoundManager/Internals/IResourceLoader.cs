using System;

namespace Zenmetor.SoundManager.Internals
{
	public interface IResourceLoader
	{
		/// <summary>
		/// The asset at path, of type type.
		/// </summary>
		UnityEngine.Object Load(string path, Type type);
	}
}
