/*
 * Instance that delays each Play by the configured delayBeforePlay through its own scheduler. Stop
 * and Dispose schedule a null action at zero delay in place of the pending play, then run the base
 * behaviour.
 */
using UnityEngine;
using Zenmetor.SoundManager.Internals;
using Zenmetor.SoundManager;

namespace Zenmetor.SoundManager.Internals
{
public class SampleEffectInstanceTimed : SampleEffectInstance
{
	ScheduledAction _sheduler = new ScheduledAction();
	
	public SampleEffectInstanceTimed(SampleEffectConfiguration configuration) : base(configuration)
	{}
	
	public override void Play ()
	{
		_sheduler.Schedule(_configuration.timingSettings.delayBeforePlay,PlayImplementation,null);
	}
	
	public override void Stop ()
	{
		_sheduler.Schedule(0, null, null);
		base.Stop ();
	}
	
	public override void Dispose ()
	{
		_sheduler.Schedule(0, null, null);
		base.Dispose ();
	}
}
}
