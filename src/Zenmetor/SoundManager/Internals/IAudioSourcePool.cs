using System.Collections.Generic;

namespace Zenmetor.SoundManager.Internals
{
	public interface IAudioSourcePool : IEnumerable<IAudioSourceWrapper>
	{
		/// <summary>
		/// The next free source, reset to owner; null when none may be taken.
		/// </summary>
		IAudioSourceWrapper GetNextAudioSource(IAudioSourceOwner owner);
	}
}
