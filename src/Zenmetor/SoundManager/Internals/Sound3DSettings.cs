/*
 * Serialized 3D audio parameters, copied onto a source wrapper in one call whenever
 * ConfigureAudioSource sets up a source.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
/// <summary>
/// Marker attribute with no members; only the rolloff field carries it.
/// </summary>
public class NoCustomRolloffAttribute : PropertyAttribute
{
}

[System.Serializable]
public class Sound3DSettings
{
	[NoCustomRolloff] public AudioRolloffMode volumeRolloff = AudioRolloffMode.Linear;
	public float minDistance = 1;
	public float maxDistance = 500;
	
	/// <summary>
	/// The Range attributes bound the inspector sliders: pan and spread from 0 to 1, doppler from 0
	/// to 5.
	/// </summary>
	[Range(0,1)] public float panLevel = 1f;
	[Range(0,1)] public float spread = 0;
	[Range(0,5)] public float dopplerLevel = 1;
	
	public Sound3DSettings()
	{
	}
	
	public void ApplyToAudioSource(IAudioSourceWrapper audioSource)
	{
		audioSource.dopplerLevel         = dopplerLevel;
		audioSource.rolloffMode          = volumeRolloff;
		audioSource.minDistance          = minDistance;
		audioSource.panLevel             = panLevel;
		audioSource.spread               = spread;
		audioSource.maxDistance          = maxDistance;
	}
}
}
