using System;
using UnityEngine;

namespace Zenmetor.SoundManager
{
	/// <summary>
	/// One playing copy of an effect that keeps its source between calls. Dispose releases it.
	/// </summary>
	public interface ISoundEffectInstance : IDisposable
	{
		Vector3 position { get; set; }
		void Play();
	}
}
