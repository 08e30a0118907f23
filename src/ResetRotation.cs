/*
 * Caches its transform, then after each frame's updates forces its world rotation back to
 * identity.
 */
using UnityEngine;

public class ResetRotation : MonoBehaviour {
    Transform cachedTransform;

    void Start() {
        cachedTransform = transform;
    }
	
    void LateUpdate() {
        cachedTransform.rotation = Quaternion.identity;
    }
}
