/*
 * Fixed-value counterpart of DynamicLowPassFilter. Attach adds a Unity low-pass filter with the
 * cutoff and resonance given to the constructor, the playback hooks do nothing because nothing
 * changes over time, and Dispose destroys the component immediately.
 */
using System;

namespace Zenmetor.SoundManager.Internals
{
	using UnityEngine;
	
	public class LowPassFilter : IDisposable, ISoundFilter
	{
		private AudioLowPassFilter filter;
		private float cutoffFrequency;
		private float lowpassResonaceQ;

		public LowPassFilter(float frequency, float q)
		{
			this.cutoffFrequency = frequency;
			this.lowpassResonaceQ = q;
		}

		public void Attach(GameObject sourceObject)
		{
			filter = sourceObject.AddComponent<AudioLowPassFilter>();
			filter.cutoffFrequency = this.cutoffFrequency;
			filter.lowpassResonaceQ = this.lowpassResonaceQ;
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
