using System;
using UnityEngine;

namespace Zenmetor.SoundManager
{
	/// <summary>
	/// A sound that can be played any number of times. Dispose releases it.
	/// </summary>
	public interface ISoundEffect : IDisposable
	{
		void Play();
		void Play(Vector3 position);
	}
}
