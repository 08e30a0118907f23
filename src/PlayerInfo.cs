/// <summary>
/// Shows pitch speed or home-run distance text in the Speed label and starts a TweenAlpha fade on
/// it; the speed path also fades the PitchSpeed object.
/// </summary>
public class PlayerInfo : UnityEngine.MonoBehaviour
{	
	public UILabel BatterName;
	public UILabel PitcherName;
	
	public UILabel Speed;
	public UnityEngine.GameObject PitchSpeed;
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameplayManager.Instance.IsLoading())
		{
			return;
		}
	}
	
	public void ShowSpeedInfo(float speed)
	{
		if (this.Speed != null)
		{
			string speedInfo = Zenmetor.Localization.Strings.GetString("{0} mph");
			// RoundToInt rounds to the nearest whole number, so a speed of 91.6 is shown as "92
			// mph" after localization.
			Speed.text = string.Format(speedInfo, UnityEngine.Mathf.RoundToInt(speed));
			UITweener.Begin<TweenAlpha>(Speed.gameObject, 2f);
			UITweener.Begin<TweenAlpha>(PitchSpeed.gameObject, 2f);
		}
	}
	
	public void ShowHRDistance(string str)
	{
		this.Speed.text = str;
		UITweener.Begin<TweenAlpha>(Speed.gameObject, 6f);
	}
}
