/*
 * Runs a callback with its arguments once, after a delay measured on the update pump's
 * realGameTime clock, which is checked on each pump tick.
 */
using System;

namespace Zenmetor.SoundManager.Internals
{
	public class ScheduledAction
	{
		private float _targetTime;
		private Action<object[]> _callback;
		private object[] _args;

		public void Schedule(float time, Action<object[]> callback, object[] args)
		{
			_callback = callback;
			_args = args;

			// A delay of zero or less calls back at once without subscribing. For example, a delay
			// of 2 at clock 10 fires on the first tick that reads 12 or more.
			if(time > 0)
			{
				_targetTime = UpdatePump.Instance.realGameTime + time;
				SubscribeToUpdate();
			}
			else
			{
				FinalizeAction();
			}
		}

		private void OnUpdate()
		{
			if(UpdatePump.Instance.realGameTime >= _targetTime)
			{
				FinalizeAction();
			}
		}

		private void FinalizeAction()
		{
			// Clearing the callback stops it from running a second time; the update handler is
			// removed in every case.
			if(_callback != null)
			{
				_callback(_args);
				_callback = null;
				_args = null;
			}
			UnSubscribeFromUpdate();
		}

		private void SubscribeToUpdate()
		{
			UpdatePump.Instance.updateEvent.AddHandler(OnUpdate);
		}

		private void UnSubscribeFromUpdate()
		{
			UpdatePump.Instance.updateEvent.RemoveHandler(OnUpdate);
		}
	}
}
