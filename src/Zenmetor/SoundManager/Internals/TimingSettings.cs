/*
 * Per-effect delay before playing, minimum interval between plays, and fade-in and fade-out times.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
[System.Serializable]
public class TimingSettings
{
	public float delayBeforePlay = 0;
	public float minInterval = 0;
	public float fadeInTime = 0;
	public float fadeOutTime = 0;
}
}
