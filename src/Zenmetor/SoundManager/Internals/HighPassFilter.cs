/*
 * Adds a Unity high-pass filter with a fixed cutoff and resonance to a sound's GameObject. The
 * play, pause and stop hooks are empty because the settings never change after Attach. Dispose
 * destroys the component immediately and clears the reference.
 */
using UnityEngine;
using System;

namespace Zenmetor.SoundManager.Internals
{
	
	public class HighPassFilter : IDisposable, ISoundFilter
	{
		public AudioHighPassFilter filter;
		
		public float cutoffFrequency = 5000; //Cutoff Frequency in Hz
		public float highpassResonanceQ = 1.0f;

		public HighPassFilter(float frequency, float q)
		{
			this.cutoffFrequency = frequency;
			this.highpassResonanceQ = q;
		}

		public void Attach(GameObject sourceObject)
		{
			filter = sourceObject.AddComponent<AudioHighPassFilter>();
			filter.cutoffFrequency = this.cutoffFrequency;
			filter.highpassResonaceQ = this.highpassResonanceQ;
		}

		public void OnSourcePlay()
		{
		}

		public void OnSourcePause()
		{
		}

		public void OnSourceStop()
		{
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
