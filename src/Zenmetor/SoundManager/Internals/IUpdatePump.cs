namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// Calls the handlers of updateEvent once a frame.
	/// </summary>
	public interface IUpdatePump
	{
		/// <summary>
		/// Seconds of real time since the game started.
		/// </summary>
		float realGameTime { get; }
		UpdateEvent updateEvent { get; }
	}
}
