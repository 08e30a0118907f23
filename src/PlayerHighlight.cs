/// <summary>
/// Ground marker that follows one football player. Set activates it, chooses the own-team or
/// intercepted highlight child and stores the player. LateUpdate then copies the player's x and z
/// each frame while keeping the marker's own height, and Reset clears the player and hides it.
/// </summary>
public class PlayerHighlight : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject myHighlight;
	public UnityEngine.GameObject opponentHighlight;

	
	FootballPlayer player;
	public FootballPlayer Player
	{
		get
		{
			return this.player;
		}
	}
	
	UnityEngine.Transform cachedTransform;
	
	public void Set(FootballPlayer player, bool intercepted = false)
	{
		gameObject.SetActive(true);
        if (intercepted)
        {
            myHighlight.SetActive(false);
            opponentHighlight.SetActive(true);
        }
        else
        {
            myHighlight.SetActive(true);
            opponentHighlight.SetActive(false);
        }
		this.player = player;
		this.cachedTransform = transform;
	}
	
	public void Reset()
	{
		this.player = null;
		gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		if (this.player != null)
		{
			UnityEngine.Vector3 pos = cachedTransform.position;
			UnityEngine.Vector3 playerPos = player.transform.position;
			pos.x = playerPos.x;
			pos.z = player.transform.position.z;
			cachedTransform.position = pos;
		}
	}
}
