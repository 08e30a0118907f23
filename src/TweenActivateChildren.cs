/*
 * Drives one GameObject's active state from a tween: hidden on Awake, shown while the factor is
 * positive, and hidden at zero or below.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Activate Object")]

public class TweenActivateChildren : UITweener {
	public GameObject target;
	
	void Awake() 
	{
		target.SetActive(false);
	}
	
	override protected void OnUpdate (float factor, bool isFinished) 
	{
		if( factor > 0 ) 
		{
			// Checking activeSelf first avoids calling SetActive on every frame.
			if (!target.activeSelf) 
			{
				target.SetActive(true);
			}
		}
		else
		{
			if (target.activeSelf)
			{
				target.SetActive(false);
			}
		}
    }
}
