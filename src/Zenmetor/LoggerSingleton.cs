namespace Zenmetor
{
	/// <summary>
	/// Base of a package's one logger: the derived class T names it in its constructor with
	/// SetLoggerName, and all of T's loggers log under that name.
	/// </summary>
	public class LoggerSingleton<T> : Zenmetor.Logging.Logger where T : LoggerSingleton<T>
	{
		private static string _loggerName = typeof(T).FullName;

		protected LoggerSingleton() : base(null)
		{
		}

		protected static void SetLoggerName(string loggerName)
		{
			_loggerName = loggerName;
		}

		public override string name
		{
			get { return _loggerName; }
		}
	}
}
