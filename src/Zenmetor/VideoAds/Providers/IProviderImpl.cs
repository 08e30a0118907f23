using System;

namespace Zenmetor.VideoAds.Providers
{
	/// <summary>
	/// A working video ad network: it shows a video when one is available and reports when the
	/// video starts, when it ends and what reward it earned. Only an active provider reports start
	/// and end.
	/// </summary>
	public interface IProviderImpl
	{
		event Action onStarted;
		event Action onFinished;
		event Action<uint> onReward;
		string debugInfo { get; }
		bool isAvailable { get; }
		void Activate();
		void Deactivate();
		void Show();
		uint GetExpectedReward();
	}
}
