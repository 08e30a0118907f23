/*
 * Scriptable asset that describes one sound effect: clip choice, volume, pitch, 3D and timing
 * settings, filters and pool strategy. GetEffect binds it to the sound manager, loads clips,
 * builds a source provider on first use and returns an immediate or a delayed effect. Every effect
 * or instance made from it counts as a reference. When the count returns to zero the manager is
 * notified, and FreeUnusedResources can then drop the provider and the loaded clips. Every source
 * request first has to pass the minimum-interval and play-probability checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenmetor.SoundManager.Internals;

namespace Zenmetor.SoundManager.Internals
{
public class SampleEffectConfiguration : ScriptableObject, ISoundEffectConfiguration
{
	[Range(0,1)] public float volume = 1f;
	[RandomFloatValue(-3f,3f)] public RandomFloatValue pitch = new RandomFloatValue(1f);
	[HideInInspector] public int priority = 128;
	[Range(0,1)] public float playProbability = 1f;
	public AudioClipProvider clip;
	public AudioType type;
	public PoolTypePicker concurrencySettings;
	public Sound3DSettings sound3DSettings;
	public bool ignoreFilters = false;
	public bool loop = false;
	public TimingSettings timingSettings;
	public SoundFilterConfigurationContainer filters;
	private ISoundManagerInternal _soundManager;
	private IAudioSourceProvider _sourceProvider;
	private float _lastPlayedTime;
	[System.NonSerialized]
	private int _effectRefCounter = 0;

	private AudioClip TheClip
	{
		get	{ return clip.GetClip(); }
	}

	private void CreateProvider()
	{
        // Unique pools are configured once when created. If the clip or pitch is random, each
        // fetch must re-pick them, so the reconfigurable provider is used instead. Shared pool
        // sources also serve other configurations, so they get a full configuration on every
        // fetch.
        if (concurrencySettings.useUniquePool)
		{
			if (clip.isRandom || pitch.isRandom)
            {
				_sourceProvider = new PooledReconfigurableSourceProvider(this);
            }
			else
            {
				_sourceProvider = new PooledSourceProvider(this);
            }
		}
		else
		{
			_sourceProvider = new SharedSourceProvider(_soundManager, concurrencySettings.sharedPoolID, ConfigureAudioSource);
		}
	}
	
	public IAudioSourceWrapper GetSource(IAudioSourceOwner owner)
	{
        return IsPlayAllowed() ? _sourceProvider.GetSource(owner) : null;
	}
	
	public ISoundEffect GetEffect(ISoundManagerInternal soundManager)
	{
		// The first manager passed in is kept, and later calls reuse it.
		if(_soundManager==null)
		{
			_soundManager = soundManager;
		}
		// Loads only when the clips are not already cached.
		clip.LoadClips(_soundManager.resourceLoader);
	
		if (_sourceProvider == null)
		{
			CreateProvider();
		}

		ISoundEffect effect;
		// A zero delay gives SampleEffect; any other delay gives SampleEffectTimed, which waits
		// before playing.
		if(timingSettings.delayBeforePlay==0f) // instantly play as soon as you can 
		{
			effect = new SampleEffect(this);
		}
		else // the wait
		{
			effect = new SampleEffectTimed(this);
		}
		return effect;
	}

    public IEnumerable<IAudioClipWrapper> GetUsedClipWrappers()
    {
        return clip.clips;
    }
	
	public void ConfigureAudioSource(IAudioSourceWrapper source)
	{
		source.clip = TheClip;
		source.loop = loop;
		// With random pitch, this draws a new value each time a source is configured.
		source.pitch = pitch.GetValue();
		source.volume = volume;
		source.bypassEffects = ignoreFilters;
		
		sound3DSettings.ApplyToAudioSource(source);
		
		foreach (ISoundFilter filter in filters.CreateFilters())
        {
            source.AttachFilter(filter);
        }
		
	}
	
	public void ReconfigureAudioSource(IAudioSourceWrapper source)
	{
		// Only the randomised parts change; everything else set by ConfigureAudioSource stays on
		// the pooled source.
		if(clip.isRandom)
		{
			source.clip = TheClip;
		}
		source.pitch = pitch.GetValue();
	}
	
	public IAudioSourceProvider GetAudioSourceProvider()
	{
		// Expects GetEffect to have set the sound manager first, because the providers read it.
		if ( _sourceProvider == null )
		{
			CreateProvider();	
		}
		return _sourceProvider;
	}
	
	public void OnPlay()
	{
		_lastPlayedTime = UpdatePump.Instance.realGameTime;
	}

    public bool IsPlayAllowed()
    {
        return TimePassed() && RandomPlay();
    }

    private bool TimePassed()
    {
        // OnEnable sets the last play time to float.MinValue, so the first play always passes.
        // With minInterval 0.5, a play at time 10.0 blocks further requests until 10.5.
        return (UpdatePump.Instance.realGameTime - _lastPlayedTime) >= timingSettings.minInterval;
    }

    private bool RandomPlay()
    {
        bool play = true;
        // Random.value lies between 0 and 1. With playProbability 0.25, a roll of 0.6 skips the
        // play, so about a quarter of requests play.
        if (playProbability < 1f)
        {
            if (Random.value > playProbability)
            {
                play = false;
            }
        }
        return play;
    }
	
	void OnEnable()
	{
		_lastPlayedTime = float.MinValue;
	}
	
	public void AddEffectReference()
	{
		_effectRefCounter++;
	}
	
	public void ReleaseEffectReference()
	{
		_effectRefCounter--;
		// Notifies the manager only on the exact transition to zero.
		if(_effectRefCounter == 0)
		{
			_soundManager.OnAllConfigurationInstancesDisposed(this);
		}
	}
	
	public void FreeUnusedResources()
	{
		// Frees resources only when no effect or instance holds a reference. The next GetEffect
		// then reloads the clips and rebuilds the provider.
		if(_effectRefCounter == 0)
		{
			if(_sourceProvider != null)
			{
				_sourceProvider.Dispose();
				_sourceProvider = null;
			}
			
			clip.ReleaseResources();
		}
	}

    private delegate void ConfigureSource(IAudioSourceWrapper source);

    // This class manages the interaction with the pool.
    // Each instance gets its own pool.
    private class PooledSourceProvider : System.IDisposable, IAudioSourceProvider
    {
        protected IAudioSourcePoolConfigurable _sourcePool;
        protected SampleEffectConfiguration _configuration;

		public PooledSourceProvider(SampleEffectConfiguration configuration)
		{
			_configuration = configuration;
			// Requests a pool sized by the concurrency settings and named after this asset, then
			// configures every source once up front.
			_sourcePool = _configuration._soundManager.GetUniqueAudioSourcePool(_configuration.concurrencySettings.uniquePoolSize, _configuration.concurrencySettings.isInterruptable, _configuration.name);
			foreach (var source in _sourcePool)
			{
				_configuration.ConfigureAudioSource(source);
			}
		}
		
		public virtual IAudioSourceWrapper GetSource(IAudioSourceOwner owner)
		{ 
            var source = _sourcePool.GetNextAudioSource(owner);

            return source;
        }
		
        #region IDisposable Members

        public void Dispose()
        {
			_sourcePool.Dispose();
		}

		#endregion
	}
	
	private class PooledReconfigurableSourceProvider : PooledSourceProvider
	{
		public PooledReconfigurableSourceProvider(SampleEffectConfiguration configuration) : base(configuration)
		{
		}
		
		public override IAudioSourceWrapper GetSource(IAudioSourceOwner owner)
		{ 
			var source = _sourcePool.GetNextAudioSource(owner);
			if (source != null)
			{
				// Re-picks the clip (if random) and the pitch for every fetched source.
				_configuration.ReconfigureAudioSource(source);
			}
            return source;
		}
	}
	
	    private class SharedSourceProvider : System.IDisposable, IAudioSourceProvider
    {
        private SampleEffectConfiguration.ConfigureSource _configure;
        private IAudioSourcePool _sourcePool;

		public SharedSourceProvider(ISoundManagerInternal soundManager, string poolID, SampleEffectConfiguration.ConfigureSource configure)
		{
			_sourcePool = soundManager.GetSharedAudioSourcePool(poolID);
			_configure = configure;
		}
		
		public IAudioSourceWrapper GetSource(IAudioSourceOwner owner)
		{
			var source = _sourcePool.GetNextAudioSource(owner);
			if (source != null)
			{
				// Clears filters left by whichever configuration last used this shared source,
				// before this one's setup is applied.
				source.ClearFilters();
				_configure(source);
			}
			
            return source;
		}
		
        #region IDisposable Members

        /// <summary>
        /// The shared pool is not owned by this provider, so nothing is released.
        /// </summary>
        public void Dispose()
        {
		}

		#endregion
	}
}
}
