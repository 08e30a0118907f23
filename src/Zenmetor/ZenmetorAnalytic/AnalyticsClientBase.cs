/*
 * Each typed call ends as one log line built by LogEvent: six fixed slots (name, three strings,
 * level, value), then every key=value pair of its data. Data builds that dictionary from a copy of
 * the caller's data plus tier, balances and seconds in game. Derived clients fill the protected
 * name fields, which the environmentName and gameName properties return, while the game-provided
 * user id is only stored. LogIAP passes through TrackRevenue first and then LogEvent.
 */
using System;
using System.Collections.Generic;
using Zenmetor.Logging;

namespace Zenmetor.ZenmetorAnalytic {

/// <summary>
/// The analytics client of a platform without an analytics service: every event goes to the log.
/// The typed Log* calls all end in the seven-argument LogEvent, so a platform client that sends
/// LogEvent (and TrackRevenue) sends them all.
/// </summary>
public abstract class AnalyticsClientBase : IZenmetorAnalytic, IDisposable {

	/// <summary>
	/// Set only by derived classes; read back through environmentName and gameName.
	/// </summary>
	protected string _environmentName;
	protected string _appName;
	private string _gameProvidedUserID;
	/// <summary>
	/// Every line gets this prefix, since Logger writes "[Analytics] " before the message.
	/// </summary>
	private readonly Logger _logger = new Logger("Analytics");

	public virtual void Dispose() {
		_logger.Log("session ended");
	}

	/// <summary>
	/// Passes null data, so the line has no key=value part.
	/// </summary>
	public void LogEvent( string name, string st1, string st2, string st3, int level, int val ) {
		LogEvent(name, st1, st2, st3, level, val, null);
	}

	public virtual void LogEvent( string name, string st1, string st2, string st3, int level, int val, Dictionary<string, object> data ) {
		// A null string prints as empty: LogEvent("IAP", "p1", null, null, 0, 99) gives "IAP | p1
		// |  |  | 0 | 99".
		string line = name + " | " + st1 + " | " + st2 + " | " + st3 + " | " + level + " | " + val;
		if (data != null) {
			// Pairs follow the dictionary's enumeration order, so the order of keys in the line is
			// not guaranteed.
			foreach (var pair in data) {
				line += " | " + pair.Key + "=" + pair.Value;
			}
		}
		_logger.Log(line);
	}

	public virtual string gameProvidedUserID {
		get { return _gameProvidedUserID; }
		set { _gameProvidedUserID = value; }
	}

	/// <summary>
	/// Null: without a service there is no id from it.
	/// </summary>
	public virtual string serviceProvidedUserID {
		get { return null; }
	}

	public virtual string deviceID {
		get { return null; }
	}

	public string environmentName {
		get { return _environmentName; }
	}

	public string gameName {
		get { return _appName; }
	}

	public virtual void SetHeartbeatPeriod( int seconds ) {
		_logger.Log("heartbeat every " + seconds + " s");
	}

	/// <summary>
	/// Protected hook that LogIAP calls with the price in US cents before the IAP event is logged.
	/// </summary>
	protected virtual void TrackRevenue( int val ) {
		_logger.Log("revenue " + val);
	}

	public void LogIAP( int priceInUSCents, string productId, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		TrackRevenue(priceInUSCents);
		LogEvent("IAP", productId, missionId, missionType, 0, priceInUSCents, Data(userData, tier, HCBalance, SCBalance, secondsInGame));
	}

	public void LogTutorialStepComplete( string stepName, int stepNumber, int secondsInGame, Dictionary<string, object> userData ) {
		// Copies userData, or starts empty when it is null, so adding secondsInGame leaves the
		// caller's dictionary unchanged; a caller key of that name is overwritten.
		Dictionary<string, object> data = new Dictionary<string, object>(userData ?? new Dictionary<string, object>());
		data["secondsInGame"] = secondsInGame;
		LogEvent("TUTORIAL_STEP_COMPLETE", stepName, null, null, stepNumber, 0, data);
	}

	public void LogMissionResolution( MissionResolution resolution, string failureReason, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		// The resolution's enum name becomes the event name, and failureReason takes the third
		// string slot.
		LogEvent(resolution.ToString(), missionId, missionType, failureReason, 0, 0, Data(userData, tier, HCBalance, SCBalance, secondsInGame));
	}

	public void LogCurrencySink( int cost, CurrencySinkType currency, string thirdCurrencyName, string item, string itemCategory, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		Dictionary<string, object> data = Data(userData, tier, HCBalance, SCBalance, secondsInGame);
		data["missionId"] = missionId;
		data["missionType"] = missionType;
		// The third-currency name fills st1 only for TC_SINK, and other currencies log null there;
		// mission id and type go in data instead of the string slots.
		LogEvent(currency.ToString(), currency == CurrencySinkType.TC_SINK ? thirdCurrencyName : null, item, itemCategory, 0, cost, data);
	}

	public void LogCurrencySource( int cost, CurrencySourceType currency, string thirdCurrencyName, string source, string sourceType, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		Dictionary<string, object> data = Data(userData, tier, HCBalance, SCBalance, secondsInGame);
		data["missionId"] = missionId;
		data["missionType"] = missionType;
		// Same layout as LogCurrencySink, with TC_SOURCE deciding what fills st1.
		LogEvent(currency.ToString(), currency == CurrencySourceType.TC_SOURCE ? thirdCurrencyName : null, source, sourceType, 0, cost, data);
	}

	/// <summary>
	/// A copy of the caller's data with the player's standing added.
	/// </summary>
	private static Dictionary<string, object> Data( Dictionary<string, object> userData, string tier, int HCBalance, int SCBalance, int secondsInGame ) {
		// The standing keys are written after the copy, so they replace any keys of the same name
		// from userData.
		Dictionary<string, object> data = new Dictionary<string, object>(userData ?? new Dictionary<string, object>());
		data["tier"] = tier;
		data["HCBalance"] = HCBalance;
		data["SCBalance"] = SCBalance;
		data["secondsInGame"] = secondsInGame;
		return data;
	}
}

}
