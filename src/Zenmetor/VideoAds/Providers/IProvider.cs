namespace Zenmetor.VideoAds.Providers
{
	/// <summary>
	/// A video ad network's setup, made into its working provider by VideoAds.Init.
	/// </summary>
	public interface IProvider
	{
		IProviderImpl Init();
	}
}
