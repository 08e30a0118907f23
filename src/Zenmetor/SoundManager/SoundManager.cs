/*
 * Static entry point that holds the single sound manager. The shorter Init overloads fill in the
 * default config path or a new ResourceLoader, and the full overload builds the configuration and
 * implementation from them. Instance is null before Init and after Shutdown.
 */
using Zenmetor.SoundManager.Internals;

namespace Zenmetor.SoundManager
{
	public static class SoundManager
	{
		private const string DEFAULT_CONFIG_PATH = "Assets/Resources/Conf/SoundManager/Config.asset";

		private static SoundManagerImplementation _instance;

		public static ISoundManager Instance
		{
			get
			{
				return _instance;
			}
		}

		public static void Init()
		{
			Init(DEFAULT_CONFIG_PATH, new ResourceLoader());
		}

		public static void Init(string configPath)
		{
			Init(configPath, new ResourceLoader());
		}

		public static void Init(IResourceLoader resourceLoader)
		{
			Init(DEFAULT_CONFIG_PATH, resourceLoader);
		}

		public static void Init(string configPath, IResourceLoader resourceLoader)
		{
			ISoundManagerConfiguration config = new SoundManagerConfiguration(configPath, resourceLoader);
			// Calling Init again replaces any earlier instance.
			_instance = new SoundManagerImplementation(config, resourceLoader);
		}

		public static void Shutdown()
		{
			_instance = null;
		}
	}
}
