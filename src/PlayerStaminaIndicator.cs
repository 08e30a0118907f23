/// <summary>
/// Stamina badge that tracks a player on screen. Set stores the player, and LateUpdate projects the
/// stamina attachment point into UI space the same way the name tag does. It then shows only the
/// root whose index equals the player's staminaStatus, and Reset hides all roots and the badge.
/// </summary>
public class PlayerStaminaIndicator : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] staminaRoots;
	
	FootballPlayer player;
	public FootballPlayer Player
	{
		get
		{
			return this.player;
		}
	}
	
	UnityEngine.Transform cachedTransform;
	
	public void Set(FootballPlayer player)
	{
		gameObject.SetActive(true);
		this.player = player;
		this.cachedTransform = transform;
	}
	
	public void Reset()
	{
		// Reset stamina ui
		if (this.staminaRoots != null)
		{
			for (var i = 0 ; i < this.staminaRoots.Length; i++)
			{
				this.staminaRoots[i].SetActive(false);
			}
		}
		this.player = null;
		gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.MainCamera;
		if (cam != null)
		{
			UnityEngine.Vector3 offset = new UnityEngine.Vector3(ConstantWidthCamera.Width/2, ConstantWidthCamera.Height/2, 0);
				
			UnityEngine.Vector3 pos = cam.WorldToViewportPoint(player.StaminaAttachmentPoint.position);
			pos.x *= ConstantWidthCamera.Width;
			pos.y *= ConstantWidthCamera.Height;
			pos.z = 0;
			cachedTransform.position = pos-offset;
		}
		
		if (this.player != null)
		{
			// staminaStatus is cast to an index; if it is not below the array length, no root
			// changes, so status 3 with three roots leaves them as they were.
			int staminaActive = (int) this.player.staminaStatus;
			if (this.staminaRoots != null && this.staminaRoots.Length > staminaActive)
			{
				for (var i = 0 ; i < this.staminaRoots.Length; i++)
				{
					if (staminaActive == i)
					{
						// SetActive is called only when the state differs, so steady frames touch
						// nothing.
						if (this.staminaRoots[i] != null && !this.staminaRoots[i].activeSelf)
						{
							this.staminaRoots[i].SetActive(true);
						}
					}
					else
					{
						if (this.staminaRoots[i] != null && this.staminaRoots[i].activeSelf)
						{
							this.staminaRoots[i].SetActive(false);
						}
					}
				}
			}
		}
	}
}
