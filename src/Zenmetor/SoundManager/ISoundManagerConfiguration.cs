using Zenmetor.SoundManager.Internals;

namespace Zenmetor.SoundManager
{
	/// <summary>
	/// The sound manager's setup: its effect configurations by name and the size of each shared
	/// pool of sources.
	/// </summary>
	public interface ISoundManagerConfiguration
	{
		ISoundEffectConfiguration GetEffectConfiguration(string name);
		int GetSharedPoolSize(string poolID);
	}
}
