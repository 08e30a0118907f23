namespace Zenmetor.UnityBuildSystem
{
	public static class BuildInfo
	{
		/// <summary>
		/// The version the build was stamped with.
		/// </summary>
		public static string buildTag
		{
			get { return typeof(BuildInfo).Assembly.GetName().Version.ToString(); }
		}
	}
}
