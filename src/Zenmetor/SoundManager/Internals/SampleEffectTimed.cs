using UnityEngine;
using Zenmetor.SoundManager.Internals;
using Zenmetor.SoundManager;

namespace Zenmetor.SoundManager.Internals
{
public class SampleEffectTimed : SampleEffect
{
	public SampleEffectTimed(SampleEffectConfiguration configuration) : base(configuration)
	{
		
	}
	
	/// <summary>
	/// Each play gets its own instance, which holds its reference while it waits out the delay and
	/// is disposed once it has played, keeping the reference count balanced.
	/// </summary>
	public override void Play(Vector3 position)
	{
		ISoundEffectInstance instance = new SampleEffectInstance(_configuration);
		instance.position = position;
		new ScheduledAction().Schedule(_configuration.timingSettings.delayBeforePlay, delegate(object[] args)
		{
			using(instance)
			{
				instance.Play();
			}
		}, null);
	}
	
	public override ISoundEffectInstance SpawnInstance()
	{
		SampleEffectInstanceTimed instance = new SampleEffectInstanceTimed(_configuration);
		return instance;
	}
}
}
