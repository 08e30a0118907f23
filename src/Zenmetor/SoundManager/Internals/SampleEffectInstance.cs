/*
 * Controllable sound that keeps the source it last received. It reuses that source for later Play,
 * Stop and position changes for as long as it is still the source's owner. If another owner takes
 * the source over, the next play requests a fresh one. Construction and Dispose each add or
 * release one configuration reference.
 */
using UnityEngine;
using Zenmetor.SoundManager.Internals;
using Zenmetor.SoundManager;

namespace Zenmetor.SoundManager.Internals
{
public class SampleEffectInstance : IAudioSourceOwner, ISoundEffectInstance
{
	protected SampleEffectConfiguration _configuration;
	private IAudioSourceWrapper _source;
	bool _disposed = false;
	protected Vector3 _position;

	public SampleEffectInstance(SampleEffectConfiguration configuration)
	{
		_configuration = configuration;
		_configuration.AddEffectReference();
	}
	
	public virtual void Play()
	{
		PlayImplementation(null);
	}
	
	protected void PlayImplementation(object[] args)
	{
        // Asks for a new source when none is held or when the pool has given this one to another
        // owner.
        if (_source == null || _source.owner != this)
        {
            _source = _configuration.GetSource(this);
			if (_source == null)
			{
				return;
			}
		}

		_source.position = _position;
		
		// An already playing source is only moved, not restarted.
		if(!_source.isPlaying)
		{
			_source.Play(_configuration.timingSettings.fadeInTime);
			_configuration.OnPlay();
		}
	}
	
	public virtual void Stop()
	{
        if (_source != null && _source.owner == this)
        {
            _source.Stop(_configuration.timingSettings.fadeOutTime);
        }
	}
	
	public virtual AudioType type
	{	
		get { return _configuration.type; }
	}

    public virtual Vector3 position
	{
        get { return _position; }
        set { 
            // Always stores the position, so that a source obtained later starts at it.
            if( _source != null && _source.owner == this )
            {
                _source.position = value;
            }
            _position = value;
        }
	}

	public virtual void Dispose()
	{
		if(!_disposed)
		{
			_disposed = true;
			_configuration.ReleaseEffectReference();
		}
	}

	public virtual void OnAudioSourceRevoked()
	{
	}
}
}
