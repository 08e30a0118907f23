using Zenmetor.Logging;

//client builds that don't want to track analytics
namespace Zenmetor.ZenmetorAnalytic {
/// <summary>
/// Adds nothing, so every call gets the AnalyticsClientBase behaviour.
/// </summary>
public class AnalyticsClientDummy : AnalyticsClientBase {
	
	public AnalyticsClientDummy() {
	}
}

}
