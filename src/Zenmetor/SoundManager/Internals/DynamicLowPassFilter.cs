/*
 * Adds a low-pass filter to a sound's GameObject and sets its cutoff from a curve evaluated at the
 * current distance to the scene's audio listener. Attach must run first, because it caches the
 * source transform and creates the component. On play, the cutoff is updated once and then again
 * on every update pump tick, until pause or stop removes the handler. Dispose destroys the
 * component immediately and clears the reference.
 */
using UnityEngine;
using System;

namespace Zenmetor.SoundManager.Internals
{
	public class DynamicLowPassFilter : IDisposable, ISoundFilter
	{
		private AudioLowPassFilter filter;
		private AnimationCurve cutoffFrequency;
		private GameObject _sourceObject;
		private Transform _sourceTransform;
		private Transform _listenerTransform;
		private float lowpassResonaceQ = 1;

		public DynamicLowPassFilter(AnimationCurve frequency, float q)
		{
			this.cutoffFrequency = frequency;
			this.lowpassResonaceQ = q;
		}

		public void Attach(GameObject sourceObject)
		{
			_sourceObject = sourceObject;
			_sourceTransform = _sourceObject.transform;

			filter = sourceObject.AddComponent<AudioLowPassFilter>();
			filter.cutoffFrequency = this.cutoffFrequency.Evaluate(GetDistanceToListener());
			filter.lowpassResonaceQ = lowpassResonaceQ;
		}

		private float GetDistanceToListener()
		{
			if(_listenerTransform == null)
			{
				// The listener is looked up only while none is cached; if the scene has none, the
				// distance counts as 0, so the curve's value at 0 is used.
				var listener = UnityEngine.Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
				if(listener != null)
				{
					_listenerTransform = listener.gameObject.transform;
				}
				else
				{
					return 0;
				}
			}
			return Vector3.Distance(_sourceTransform.position, _listenerTransform.position);
		}

		private void AnimateFrequency()
		{
			filter.cutoffFrequency = cutoffFrequency.Evaluate(GetDistanceToListener());
		}

		public void OnSourcePlay()
		{
			AnimateFrequency();
			// Calling AnimateFrequency first sets the cutoff for the current distance at once,
			// instead of waiting for the next pump tick.
			UpdatePump.Instance.updateEvent.AddHandler(AnimateFrequency);
		}

		public void OnSourcePause()
		{
			UpdatePump.Instance.updateEvent.RemoveHandler(AnimateFrequency);
		}

		public void OnSourceStop()
		{
			UpdatePump.Instance.updateEvent.RemoveHandler(AnimateFrequency);
		}


		// ----- IDisposable implementation -----

		public void Dispose()
		{
			if(filter != null)
			{
				UnityEngine.Object.DestroyImmediate(filter);
				filter = null;
			}
		}
	}
}
