namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// Where a clip's asset is.
	/// </summary>
	public interface IAudioClipWrapper
	{
		string AssetPath { get; }
	}
}
