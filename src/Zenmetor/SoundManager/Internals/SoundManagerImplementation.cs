using System.Collections.Generic;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// Makes effects from their configurations and owns the pools of audio sources they play on.
	/// A pool that its configuration has let go is destroyed when the scene it was let go in ends.
	/// </summary>
	public class SoundManagerImplementation : ISoundManagerInternal
	{
		private readonly ISoundManagerConfiguration _configuration;
		private readonly IResourceLoader _resourceLoader;
		private readonly Dictionary<string, AudioSourcePool> _sharedPools = new Dictionary<string, AudioSourcePool>();
		private readonly List<AudioSourcePool> _uniquePools = new List<AudioSourcePool>();
		private AudioPoolDisposer _disposer;

		public SoundManagerImplementation(ISoundManagerConfiguration configuration, IResourceLoader resourceLoader)
		{
			_configuration = configuration;
			_resourceLoader = resourceLoader;
		}

		public IResourceLoader resourceLoader
		{
			get { return _resourceLoader; }
		}

		/// <summary>
		/// Null, with an error, when there is no configuration of that name.
		/// </summary>
		public ISoundEffect GetEffect(string name)
		{
			ISoundEffectConfiguration configuration = _configuration.GetEffectConfiguration(name);
			if (configuration == null)
			{
				Debug.LogError("SoundManager | no sound effect configuration named " + name);
				return null;
			}
			if (_disposer == null)
			{
				_disposer = new GameObject("ZZZ_AudioPoolDisposer").AddComponent<AudioPoolDisposer>();
				_disposer.SetSoundManager(this);
			}
			return configuration.GetEffect(this);
		}

		public IAudioSourcePool GetSharedAudioSourcePool(string poolID)
		{
			AudioSourcePool pool;
			if (!_sharedPools.TryGetValue(poolID, out pool))
			{
				pool = new AudioSourcePool(_configuration.GetSharedPoolSize(poolID), poolID, this);
				_sharedPools[poolID] = pool;
			}
			return pool;
		}

		public IAudioSourcePoolConfigurable GetUniqueAudioSourcePool(int size, bool isInterruptable, string name)
		{
			AudioSourcePool pool = new AudioSourcePool(size, name, this, isInterruptable);
			_uniquePools.Add(pool);
			return pool;
		}

		public void OnAllConfigurationInstancesDisposed(ISoundEffectConfiguration configuration)
		{
			configuration.FreeUnusedResources();
		}

		/// <summary>
		/// Called when the scene's pool disposer goes: destroys the pools let go meanwhile.
		/// </summary>
		public void OnDestroy()
		{
			_disposer = null;
			foreach (AudioSourcePool pool in _uniquePools.ToArray())
			{
				if (pool.toDispose)
				{
					pool.Destroy();
					_uniquePools.Remove(pool);
				}
			}
		}
	}
}
