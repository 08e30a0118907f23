namespace Zenmetor.SoundManager
{
	public interface ISoundManager
	{
		/// <summary>
		/// A new effect of the configuration named name; each call gives another effect.
		/// </summary>
		ISoundEffect GetEffect(string name);
	}
}
