namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// What holds a pooled source; told when the pool hands its source to another owner.
	/// </summary>
	public interface IAudioSourceOwner
	{
		void OnAudioSourceRevoked();
	}
}
