using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// An audio filter on a source's object, told when the source plays, pauses and stops.
	/// </summary>
	public interface ISoundFilter
	{
		void Attach(GameObject sourceObject);
		void OnSourcePlay();
		void OnSourcePause();
		void OnSourceStop();
	}
}
