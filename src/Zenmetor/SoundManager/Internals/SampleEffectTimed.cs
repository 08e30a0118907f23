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
	/// Each play gets its own instance, disposed straight away. Disposing keeps the reference count
	/// balanced while the instance's own schedule still runs.
	/// </summary>
	public override void Play(Vector3 position)
	{
		using(ISoundEffectInstance instance = new SampleEffectInstanceTimed(_configuration))
		{
			instance.position = position;
			instance.Play();
		}
	}
	
	public override ISoundEffectInstance SpawnInstance()
	{
		SampleEffectInstanceTimed instance = new SampleEffectInstanceTimed(_configuration);
		return instance;
	}
}
}
