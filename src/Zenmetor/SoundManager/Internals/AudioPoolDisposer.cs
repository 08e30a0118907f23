/*
 * Relays Unity's OnDestroy for its GameObject to the sound manager passed to SetSoundManager; if
 * none was set, destruction does nothing.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public class AudioPoolDisposer : MonoBehaviour
	{
		private SoundManagerImplementation _soundManager;

		public void SetSoundManager(SoundManagerImplementation soundManager)
		{
			_soundManager = soundManager;
		}

		public void OnDestroy()
		{
			if(_soundManager != null)
			{
				_soundManager.OnDestroy();
			}
		}
	}
}
