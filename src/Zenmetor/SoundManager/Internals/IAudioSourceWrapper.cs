using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// A pooled audio source with its filters. Play and Stop fade over the given seconds.
	/// </summary>
	public interface IAudioSourceWrapper
	{
		IAudioSourceOwner owner { get; }
		bool isPlaying { get; }
		AudioClip clip { set; }
		bool loop { set; }
		float pitch { set; }
		float volume { set; }
		bool bypassEffects { set; }
		Vector3 position { set; }
		float dopplerLevel { set; }
		AudioRolloffMode rolloffMode { set; }
		float minDistance { set; }
		float maxDistance { set; }
		float panLevel { set; }
		float spread { set; }
		void Play(float fadeInTime);
		void Stop(float fadeOutTime);
		void AttachFilter(ISoundFilter filter);
		void ClearFilters();
	}
}
