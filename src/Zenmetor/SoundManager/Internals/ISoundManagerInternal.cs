namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// What effect configurations ask of the sound manager.
	/// </summary>
	public interface ISoundManagerInternal : ISoundManager
	{
		IResourceLoader resourceLoader { get; }
		IAudioSourcePool GetSharedAudioSourcePool(string poolID);
		IAudioSourcePoolConfigurable GetUniqueAudioSourcePool(int size, bool isInterruptable, string name);
		void OnAllConfigurationInstancesDisposed(ISoundEffectConfiguration configuration);
	}
}
