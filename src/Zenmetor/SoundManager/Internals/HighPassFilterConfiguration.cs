/*
 * Asset that holds high-pass settings; each GetFilter call builds a new, unattached HighPassFilter
 * from the current values.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public class HighPassFilterConfiguration : ScriptableObject, ISoundFilterConfiguration
	{
		public float cutoffFrequency = 5000; //Cutoff Frequency in Hz
		public float highpassResonanceQ = 1.0f;

		public ISoundFilter GetFilter()
		{
			return new HighPassFilter(cutoffFrequency, highpassResonanceQ);
		}
	}
}
