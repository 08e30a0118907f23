/*
 * Pairs an inspector range attribute with a serialized float. The float is either fixed at
 * maxValue or drawn between minValue and maxValue on each GetValue call.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public class RandomFloatValueAttribute : PropertyAttribute 
	{
		public float minValue;
		public float maxValue;
		public RandomFloatValueAttribute(float min, float max) 
		{
			minValue = min;
			maxValue = max;
		}
	}
	
[System.Serializable]
public class RandomFloatValue
{
	public bool isRandom = false;
	public float maxValue;
	public float minValue;
	
	public RandomFloatValue(float defaultValue)
	{
		isRandom = false;
		maxValue = defaultValue;
		// Keeping min equal to max means switching on isRandom starts from an empty range.
		minValue = maxValue;
	}
	
	public float GetValue()
	{
		if(isRandom)
		{
			return Random.Range(minValue, maxValue);
		}
		else
		{
			return maxValue;
		}
	}
}
}
