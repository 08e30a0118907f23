/*
 * Scales a transform evenly in X and Y with a two-finger pinch. The running scale is kept in
 * curScale and clamped to minScale and maxScale, while Z stays at 1.
 */
using UnityEngine;

public class UIPinchScale : MonoBehaviour {

    public float minScale;
    public float maxScale;
    public Transform scaledTransform;

    float curScale = 1.0f;
    float touchDist;
	
    public void Update() 
	{

        if (Input.touchCount > 1)
		{
			// When either finger has just touched down, the baseline is reset, so that frame adds
			// nothing.
			if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
            {
                touchDist = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
            }
			
			Touch touch = Input.GetTouch(0);
			float dist = (touch.position - Input.GetTouch(1).position).magnitude;
			// Each frame adds the change in finger spacing divided by 1000; spreading 200 pixels
			// adds 0.2.
			curScale += (dist - touchDist) / 1000.0f;
			
			if (curScale < minScale)
			{
				curScale = minScale;
			}
			
			if (curScale > maxScale)
			{
				curScale = maxScale;
			}
			
			scaledTransform.localScale = new Vector3(curScale, curScale, 1);
			
			// Storing this frame's spacing makes the next frame's change incremental.
			touchDist = dist;
		}
    }
}
