/// <summary>
/// Name tag that tracks a football player on screen. Set stores the player and fills the label with
/// the override's last name, else the player's, else an empty string. LateUpdate then projects the
/// player's name attachment point into UI space each frame.
/// </summary>
public class PlayerNameIndicator : UnityEngine.MonoBehaviour
{
	public UILabel NameLabel;
	
	FootballPlayer player;
	public FootballPlayer Player
	{
		get
		{
			return this.player;
		}
	}
	
	UnityEngine.Transform cachedTransform;
	
	public void Set(FootballPlayer player, PlayerData playerDataOverrideName = null)
	{
		gameObject.SetActive(true);
		this.player = player;
		this.cachedTransform = transform;		
		
		if (this.NameLabel != null)
		{			
			if(playerDataOverrideName != null)
			{
				this.NameLabel.text = playerDataOverrideName.Lastname;
			}
			else if(player != null)
			{
				this.NameLabel.text = player.Data.Lastname;				
			}
			else
			{
				this.NameLabel.text = string.Empty;
			}
		}
	}
	
	public void Reset()
	{
		this.player = null;
		gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		UnityEngine.Camera cam = GameplayManager.Instance.cameraManager.MainCamera;
		if (cam != null && this.player != null)
		{
			// Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by the
			// camera size and subtracting half of it moves the origin to the centre, so x 0.75 on
			// a width of 1000 gives 750 - 500 = 250.
			UnityEngine.Vector3 offset = new UnityEngine.Vector3(ConstantWidthCamera.Width/2, ConstantWidthCamera.Height/2, 0);
	
			UnityEngine.Vector3 pos = cam.WorldToViewportPoint(player.NameAttachmentPoint.position);
			pos.x *= ConstantWidthCamera.Width;
			pos.y *= ConstantWidthCamera.Height;
			pos.z = 0;
			cachedTransform.position = pos-offset;
		}
	}
}
