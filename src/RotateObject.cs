/*
 * Spins the object at a fixed rate about one chosen axis. The time step comes from Time.deltaTime
 * or, when ignoreTimeScale is set, from the inherited UpdateRealTimeDelta.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Utility/RotateObject")]
public class RotateObject : IgnoreTimeScale 
{
    public enum RotationAxis
    {
        X = 0,
        Y,
        Z,
    }

    public RotationAxis rotationAxis = RotationAxis.Y;
    public float degreesPerSec = 90f;

	public bool ignoreTimeScale = true;
    private Vector3 axisVector = Vector3.zero;

    void Start() 
	{
		// X and Z map to negative axes, so a positive rate turns opposite to them. The axis is
		// chosen once here, so later changes to rotationAxis have no effect.
		if (rotationAxis == RotationAxis.X)
		{
			axisVector = Vector3.left;
		}
		else if (rotationAxis == RotationAxis.Y)
		{
			axisVector = Vector3.up;
		}
		else
		{
			axisVector = Vector3.back;
		}
    }

    void Update()
    {
        float deltaUse = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;


        // Rotate uses local space by default: at 90 degrees per second, a 0.5 s step turns 45
        // degrees.
        transform.Rotate(axisVector, deltaUse * degreesPerSec);
    }
}
