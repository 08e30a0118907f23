/*
 * Inspector attribute that stores display labels for a bool's true and false states plus an
 * optional displayed name, which the two-argument constructor leaves null.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
public class BoolToEnumAttribute : PropertyAttribute
{
	public string falseValue;
	public string trueValue;
	public string displayedName;
	
	public BoolToEnumAttribute(string trueValue, string falseValue)
        : this(trueValue, falseValue, null)
	{
	}
	
	public BoolToEnumAttribute(string trueValue, string falseValue, string displayedName)
	{
		this.falseValue = falseValue;
		this.trueValue = trueValue;
		this.displayedName = displayedName;
	}
}
}
