/// <summary>
/// Switches a pass target marker between a pulsating and a static look by activating one child and
/// deactivating the other; an unset reference is skipped.
/// </summary>
public class PassTarget : GameplayToHUDScreenSpace
{
	public UnityEngine.GameObject pulsatingTarget;
	public UnityEngine.GameObject staticTarget;

	public void EnablePulsating()
	{
		if (this.pulsatingTarget != null)
		{
			pulsatingTarget.SetActive(true);
		}
		if (this.staticTarget != null)
		{
			staticTarget.SetActive(false);
		}
	}

	public void EnableStatic()
	{
		if (this.staticTarget != null)
		{
			staticTarget.SetActive(true);
		}
		if (this.pulsatingTarget != null)
		{
			pulsatingTarget.SetActive(false);
		}
	}
}
