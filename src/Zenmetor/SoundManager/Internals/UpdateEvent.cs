using System;
using System.Collections.Generic;

namespace Zenmetor.SoundManager.Internals
{
	/// <summary>
	/// The handlers a pump calls each frame. A handler may add or remove handlers while it runs;
	/// the change counts from the next call.
	/// </summary>
	public class UpdateEvent
	{
		private readonly List<Action> _handlers = new List<Action>();

		/// <summary>
		/// A handler already added is not added twice.
		/// </summary>
		public void AddHandler(Action handler)
		{
			if (!_handlers.Contains(handler))
			{
				_handlers.Add(handler);
			}
		}

		public void RemoveHandler(Action handler)
		{
			_handlers.Remove(handler);
		}

		public void Invoke()
		{
			foreach (Action handler in _handlers.ToArray())
			{
				handler();
			}
		}
	}
}
