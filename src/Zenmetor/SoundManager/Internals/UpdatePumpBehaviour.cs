/*
 * A scene component that runs updateEvent from Update each frame; its clock is real time,
 * unaffected by Time.timeScale.
 */
using UnityEngine;

namespace Zenmetor.SoundManager.Internals
{
	public class UpdatePumpBehaviour : MonoBehaviour, IUpdatePump
	{
		private readonly UpdateEvent _updateEvent = new UpdateEvent();

		public float realGameTime
		{
			get { return Time.realtimeSinceStartup; }
		}

		public UpdateEvent updateEvent
		{
			get { return _updateEvent; }
		}

		void Update()
		{
			_updateEvent.Invoke();
		}
	}
}
