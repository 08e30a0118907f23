/*
 * Inspector property attribute that stores the names of related min, max and value fields plus
 * numeric bounds, exactly as the constructor receives them.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
public class AnimatedFloatAttribute : PropertyAttribute {
	public string minName;
	public string maxName;
	public string valueName;
	public float minValue;
	public float maxValue;
	
	public AnimatedFloatAttribute(string minName, string maxName, string valueName, float minValue, float maxValue)
	{
		this.maxName = maxName;
		this.minName = minName;
		this.valueName = valueName;
		this.minValue = minValue;
		this.maxValue = maxValue;
	}
	
}
}
