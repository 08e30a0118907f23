namespace Zenmetor.SoundManager.Internals
{
	public interface ISoundFilterConfiguration
	{
		/// <summary>
		/// A new filter with this configuration's settings.
		/// </summary>
		ISoundFilter GetFilter();
	}
}
