/*
 * Keeps this component registered in ShellManager's helpItemVisibilityList while the watched
 * sprite's offset centre lies within the UI camera's orthographic bounds. It unregisters the
 * component when that centre leaves the bounds, and also when the component is disabled or
 * destroyed. The camera bounds are captured once in Start, so each Update tests against that
 * snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpItemVisibilityManager : MonoBehaviour
{
	public UISprite sprite;

	public float xOffset;

	public float yOffset;

	private Camera orthoRenderCamera;

	private Bounds cameraBounds;

	public void Start()
	{
		UICamera uICamera = UICamera.FindCameraForLayer(base.gameObject.layer);
		// Prefers the NGUI UICamera for this layer and falls back to the NGUITools camera lookup
		// when none exists.
		this.orthoRenderCamera = ((!(uICamera != null)) ? NGUITools.FindCameraForLayer(base.gameObject.layer) : uICamera.cachedCamera);
		this.cameraBounds = this.orthoRenderCamera.OrthographicBounds();
	}

	public void OnDisable()
	{
		this.TryRemove();
	}

	public void OnDestroy()
	{
		this.TryRemove();
	}

	public void Update()
	{
		// While the sprite is missing or inactive, the registration stays as it was.
		if (this.sprite != null && this.sprite.cachedGameObject.activeInHierarchy)
		{
			Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(this.sprite.gameObject.transform);
			Vector3 vector = new Vector3(bounds.center.x + this.xOffset, bounds.center.y + this.yOffset, bounds.center.z);
			if (this.cameraBounds.Contains2D(vector))
			{
				this.TryAdd();
			}
			else
			{
				this.TryRemove();
			}
		}
	}

	private void TryAdd()
	{
		if (ShellManager.Instance != null && !ShellManager.Instance.helpItemVisibilityList.Contains(this))
		{
			ShellManager.Instance.helpItemVisibilityList.Add(this);
		}
	}

	private void TryRemove()
	{
		if (ShellManager.Instance != null && ShellManager.Instance.helpItemVisibilityList.Contains(this))
		{
			ShellManager.Instance.helpItemVisibilityList.Remove(this);
		}
	}
}
