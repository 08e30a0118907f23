using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// One AudioSource on its own object under a pool's object, with the filters attached to it and
	/// the owner it was last handed to. Fades run in real time on the update pump, between silence
	/// and the volume that was set.
	/// </summary>
	public class AudioSourceWrapper : IAudioSourceWrapper
	{
		private readonly GameObject _gameObject;
		private readonly AudioSource _source;
		private readonly List<ISoundFilter> _filters = new List<ISoundFilter>();
		private IAudioSourceOwner _owner;
		private float _volume = 1f;
		private float _fadeFrom;
		private float _fadeTo;
		private float _fadeStart;
		private float _fadeLength;
		private bool _stopAfterFade;

		public AudioSourceWrapper(string name, SoundManagerImplementation soundManager, GameObject parent)
		{
			_gameObject = new GameObject(name);
			_gameObject.transform.parent = parent.transform;
			_source = _gameObject.AddComponent<AudioSource>();
		}

		public IAudioSourceOwner owner
		{
			get { return _owner; }
		}

		/// <summary>
		/// A source is in use while it plays.
		/// </summary>
		public bool isUsed
		{
			get { return _source.isPlaying; }
		}

		public bool isPlaying
		{
			get { return _source.isPlaying; }
		}

		public AudioClip clip { set { _source.clip = value; } }
		public bool loop { set { _source.loop = value; } }
		public float pitch { set { _source.pitch = value; } }
		public bool bypassEffects { set { _source.bypassEffects = value; } }
		public float dopplerLevel { set { _source.dopplerLevel = value; } }
		public AudioRolloffMode rolloffMode { set { _source.rolloffMode = value; } }
		public float minDistance { set { _source.minDistance = value; } }
		public float maxDistance { set { _source.maxDistance = value; } }
		public float panLevel { set { _source.panLevel = value; } }
		public float spread { set { _source.spread = value; } }

		public float volume
		{
			set
			{
				_volume = value;
				_source.volume = value;
			}
		}

		public Vector3 position
		{
			set { _gameObject.transform.position = value; }
		}

		/// <summary>
		/// Hands the source to owner; a previous, other owner is told it lost it. Playback goes on.
		/// </summary>
		public void ResetSource(IAudioSourceOwner owner)
		{
			if (_owner != null && _owner != owner)
			{
				_owner.OnAudioSourceRevoked();
			}
			_owner = owner;
		}

		public void Play(float fadeInTime)
		{
			foreach (ISoundFilter filter in _filters)
			{
				filter.OnSourcePlay();
			}
			_source.Play();
			Fade(0f, _volume, fadeInTime, false);
		}

		/// <summary>
		/// A source that is not playing stops at once, whatever the fade.
		/// </summary>
		public void Stop(float fadeOutTime)
		{
			if (fadeOutTime > 0f && _source.isPlaying)
			{
				Fade(_source.volume, 0f, fadeOutTime, true);
			}
			else
			{
				StopNow();
			}
		}

		public void AttachFilter(ISoundFilter filter)
		{
			filter.Attach(_gameObject);
			_filters.Add(filter);
		}

		public void ClearFilters()
		{
			foreach (ISoundFilter filter in _filters)
			{
				filter.OnSourceStop();
				IDisposable disposable = filter as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			_filters.Clear();
		}

		public void Destroy()
		{
			UpdatePump.Instance.updateEvent.RemoveHandler(OnFade);
			ClearFilters();
			UnityEngine.Object.DestroyImmediate(_gameObject);
		}

		private void StopNow()
		{
			UpdatePump.Instance.updateEvent.RemoveHandler(OnFade);
			_source.Stop();
			foreach (ISoundFilter filter in _filters)
			{
				filter.OnSourceStop();
			}
		}

		/// <summary>
		/// No fade time sets the end volume at once.
		/// </summary>
		private void Fade(float from, float to, float seconds, bool stopAfterFade)
		{
			if (seconds <= 0f)
			{
				_source.volume = to;
				return;
			}
			_fadeFrom = from;
			_fadeTo = to;
			_fadeStart = UpdatePump.Instance.realGameTime;
			_fadeLength = seconds;
			_stopAfterFade = stopAfterFade;
			_source.volume = from;
			UpdatePump.Instance.updateEvent.AddHandler(OnFade);
		}

		private void OnFade()
		{
			float done = (UpdatePump.Instance.realGameTime - _fadeStart) / _fadeLength;
			_source.volume = Mathf.Lerp(_fadeFrom, _fadeTo, done);
			if (done >= 1f)
			{
				UpdatePump.Instance.updateEvent.RemoveHandler(OnFade);
				if (_stopAfterFade)
				{
					StopNow();
				}
			}
		}
	}
}
