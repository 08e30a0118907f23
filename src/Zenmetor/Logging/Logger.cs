using UnityEngine;

namespace Zenmetor.Logging
{
	/// <summary>
	/// A named log: each line goes to the engine's log prefixed with the logger's name.
	/// </summary>
	public class Logger
	{
		private string _name;

		public Logger(string name)
		{
			_name = name;
		}

		public virtual string name
		{
			get { return _name; }
		}

		public void Log(string message)
		{
			Debug.Log("[" + name + "] " + message);
		}
	}
}
