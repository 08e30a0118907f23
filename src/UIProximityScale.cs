/*
 * On each frame, shrinks this object from maxScale toward minScale as its world position on one
 * axis moves away from proximityObject's. Past minScaleDistance, the scale stays at minScale.
 */
using UnityEngine;


// A script that changes the scale of an object based on its proximity to focus


[AddComponentMenu("Scripts/UI/UIProximityScale")]
public class UIProximityScale : MonoBehaviour 
{
	public	Transform 	proximityObject;

	public enum ProximityAxis
	{
        X = 0,
        Y,
	}

	public	ProximityAxis 	proximityAxis 	= ProximityAxis.Y;

	/// <summary>
	/// Scale used at or beyond minScaleDistance.
	/// </summary>
	public	Vector3			minScale;
	/// <summary>
	/// Scale used when both positions coincide on the chosen axis.
	/// </summary>
	public	Vector3			maxScale;
	public	float			minScaleDistance;

	private Transform targetObject;

	
	void Start()
	{
		targetObject = gameObject.transform;
	}
	
	void Update() 
	{
		// Only the chosen axis counts; offsets on the other axes are ignored.
		if (proximityAxis == ProximityAxis.Y)
		{
			float posY = targetObject.position.y;
			float focusY = proximityObject.position.y;

			float distY = Mathf.Abs(posY - focusY);
						
			if (distY > minScaleDistance)
			{
				targetObject.transform.localScale = minScale;
			}
			else
			{
				// Linear: with minScale 0.5, maxScale 1 and minScaleDistance 100, a distance of 50
				// gives 1 - 0.5 * 0.5 = 0.75.
				targetObject.transform.localScale = maxScale - (maxScale - minScale) * distY / minScaleDistance; 
			}
		}
		else
		{
			// Same mapping along X.
			float posX = targetObject.position.x;
			float focusX = proximityObject.position.x;
			
			float distX = Mathf.Abs(posX - focusX);
							
			if (distX > minScaleDistance)
			{
				targetObject.transform.localScale = minScale;
			}
			else
			{
				targetObject.transform.localScale = maxScale - (maxScale - minScale) * distX / minScaleDistance; 
			}
		}
	}
}
