using Zenmetor.Logging;

namespace Zenmetor.ZenmetorAnalytic {
//code for Editor or other non-supported platform
public class AnalyticsClientEditor : AnalyticsClientBase {
	/// <summary>
	/// Adds nothing, so every call gets the AnalyticsClientBase behaviour.
	/// </summary>
	public AnalyticsClientEditor() {
	}
}

} //endnamespace
