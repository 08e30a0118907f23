/*
 * Holds a float that is either a fixed value or read from an animation curve at a given position,
 * as chosen by isConstant.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
[System.Serializable]
public class AnimatedFloat
{
	public float min;
	public float valueConstant;
	public float max = 100;
	/// <summary>
	/// The default curve runs flat at zero from position 0 to position 100.
	/// </summary>
	public AnimationCurve valueCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(100,0));
	public bool isConstant=true;
	public AnimatedFloat()
	{
	}
	public AnimatedFloat(float valueConstant)
	{
		this.valueConstant = valueConstant;
	}
	
	public float GetValue(float position)
	{
		if(isConstant)
			return valueConstant;
		else
			return valueCurve.Evaluate(position);
	}
}
}
