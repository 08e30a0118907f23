using System;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// A pool that belongs to one effect configuration, which disposes it when done with it.
	/// </summary>
	public interface IAudioSourcePoolConfigurable : IAudioSourcePool, IDisposable
	{
	}
}
