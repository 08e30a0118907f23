namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// One effect's settings, which make its effects and hold their resources.
	/// </summary>
	public interface ISoundEffectConfiguration
	{
		ISoundEffect GetEffect(ISoundManagerInternal soundManager);
		/// <summary>
		/// Frees the sources and clips while no effect uses them.
		/// </summary>
		void FreeUnusedResources();
	}
}
