/*
 * Fire-and-forget sound effect: each Play asks its configuration for a source, positions it and
 * starts it with the configured fade-in, then records the play time. Construction and Dispose each
 * add or release one reference on the configuration. SpawnInstance returns a separate,
 * controllable instance.
 */
using UnityEngine;
using Zenmetor.SoundManager.Internals;
using Zenmetor.SoundManager;

namespace Zenmetor.SoundManager.Internals
{
public class SampleEffect : IAudioSourceOwner, ISoundEffect
{
	protected SampleEffectConfiguration _configuration;
	bool _disposed = false;
	
	public SampleEffect(SampleEffectConfiguration configuration)
	{
		_configuration = configuration;
		_configuration.AddEffectReference();
	}
	
	public void Play()
	{
		Play(Vector3.zero);
	}
	
	public virtual void Play(Vector3 position)
	{
		IAudioSourceWrapper source = _configuration.GetSource(this);
		
		// The source is null when the interval check, the probability roll or the pool refuses the
		// request; the play is then dropped.
		if (source == null)
		{
			return;
		}
		
		source.position = position;
		
		// An already playing source is only moved, not restarted.
		if(!source.isPlaying)
		{
			source.Play(_configuration.timingSettings.fadeInTime);
			_configuration.OnPlay();
		}
	}
		
	public virtual void Dispose()
	{
		// Guards against releasing the reference twice.
		if(!_disposed)
		{
			_disposed = true;
			_configuration.ReleaseEffectReference();
		}
	}
	
	public virtual Zenmetor.SoundManager.ISoundEffectInstance SpawnInstance()
	{
		SampleEffectInstance instance = new SampleEffectInstance(_configuration);
		return instance;
	}
	
	public virtual AudioType type
	{
		get { return _configuration.type; }
	}
	
	public virtual void OnAudioSourceRevoked()
	{
		
	}
}
}
