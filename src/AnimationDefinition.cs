/*
 * Plain serializable record of one animation's settings, stored as public fields.
 */
using UnityEngine;

[System.Serializable]
public class AnimationDefinition
{
    public string name;
    public bool handsOnly = false;
    public float duration;
    public float weight;
	public bool ball;
}
