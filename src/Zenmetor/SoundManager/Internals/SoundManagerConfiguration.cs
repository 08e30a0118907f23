using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// Read from the configuration file at configPath, which sizes the shared pools:
	/// &lt;SoundManager&gt;&lt;SharedPool ID="Default" Size="8"/&gt;&lt;/SoundManager&gt;. Each effect's
	/// configuration is the asset named after the effect in the same folder.
	/// </summary>
	public class SoundManagerConfiguration : ISoundManagerConfiguration
	{
		private readonly string _effectsFolder;
		private readonly IResourceLoader _resourceLoader;
		private readonly Dictionary<string, int> _sharedPoolSizes = new Dictionary<string, int>();

		public SoundManagerConfiguration(string configPath, IResourceLoader resourceLoader)
		{
			_resourceLoader = resourceLoader;
			_effectsFolder = configPath.Substring(0, configPath.LastIndexOf('/') + 1);
			TextAsset config = resourceLoader.Load(configPath, typeof(TextAsset)) as TextAsset;
			if (config == null)
			{
				Debug.LogError("SoundManagerConfiguration | no configuration at " + configPath);
				return;
			}
			XmlDocument document = new XmlDocument();
			document.LoadXml(config.text);
			foreach (XmlElement pool in document.DocumentElement.SelectNodes("SharedPool"))
			{
				_sharedPoolSizes[pool.GetAttribute("ID")] = int.Parse(pool.GetAttribute("Size"));
			}
		}

		public ISoundEffectConfiguration GetEffectConfiguration(string name)
		{
			return _resourceLoader.Load(_effectsFolder + name + ".asset", typeof(SampleEffectConfiguration)) as ISoundEffectConfiguration;
		}

		/// <summary>
		/// A pool the configuration does not size is logged and has size 0.
		/// </summary>
		public int GetSharedPoolSize(string poolID)
		{
			int size;
			if (!_sharedPoolSizes.TryGetValue(poolID, out size))
			{
				Debug.LogError("SoundManagerConfiguration | no shared pool " + poolID);
			}
			return size;
		}
	}
}
