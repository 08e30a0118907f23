/*
 * Gives an audio source to the owner that asks; disposable.
 */
using System;

namespace Zenmetor.SoundManager.Internals
{
	public interface IAudioSourceProvider : IDisposable
	{
		IAudioSourceWrapper GetSource(IAudioSourceOwner owner);
	}
}
