/*
 * Asset for low-pass settings whose frequency is either a constant or a curve.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public class LowPassFilterConfiguration : ScriptableObject, ISoundFilterConfiguration
	{
		[AnimatedFloatAttribute("Min Distance", "Max Distance", "Frequency", 0.0f, 40000.0f)]
		public AnimatedFloat freq = new AnimatedFloat(5000);
		public float lowpassResonaceQ = 1.0f;


		public ISoundFilter GetFilter()
		{
			// A constant yields a fixed filter; otherwise the curve is passed on and re-evaluated
			// against listener distance during playback.
			if(freq.isConstant)
			{
				return new LowPassFilter(freq.valueConstant, lowpassResonaceQ);
			}
			else
			{
				return new DynamicLowPassFilter(freq.valueCurve, lowpassResonaceQ);
			}
		}
	}
}
