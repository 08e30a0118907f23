/*
 * Each LateUpdate, moves this object to the HUD spot over GameplayPoint, projecting it through the
 * main camera into a center-origin space sized by ConstantWidthCamera.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GameplayToHUDScreenSpace : MonoBehaviour
{
	public Transform GameplayPoint;

	private Transform cachedTransform;

	public GameplayToHUDScreenSpace()
	{
	}

	private void Awake()
	{
		this.cachedTransform = base.GetComponent<Transform>();
	}

	private void LateUpdate()
	{
		Camera mainCamera = GameplayManager.Instance.cameraManager.MainCamera;
		if (mainCamera != null)
		{
			Vector3 halfScreen = new Vector3(ConstantWidthCamera.Width / 2f, ConstantWidthCamera.Height / 2f, 0f);
			Vector3 screenPoint = mainCamera.WorldToViewportPoint(this.GameplayPoint.position);
			screenPoint.x = screenPoint.x * ConstantWidthCamera.Width;
			screenPoint.y = screenPoint.y * ConstantWidthCamera.Height;
			screenPoint.z = 0f;
			// Viewport 0..1 is scaled to Width and Height, then shifted so viewport (0.5, 0.5)
			// lands at (0, 0).
			this.cachedTransform.position = screenPoint - halfScreen;
		}
	}
}
