/*
 * Lets any IZenmetorAnalytic be used through a wrapping layer: the caller hands the real client to
 * the constructor and then uses the wrapper in its place. Each member reads or writes the wrapped
 * client's matching member and returns its result. The only state is that one reference, plus a
 * private nested Logger type.
 */
using System.Collections.Generic;
using Zenmetor.Logging;

namespace Zenmetor.ZenmetorAnalytic {

/// <summary>
/// Wraps another IZenmetorAnalytic and forwards every call to it unchanged. The members are
/// implemented explicitly, so they can only be reached through an IZenmetorAnalytic reference, not
/// through an AnalyticClientLogging reference.
/// </summary>
public class AnalyticClientLogging : IZenmetorAnalytic {

	/// <summary>
	/// Set once in the constructor; every member dereferences it, so passing null makes each later
	/// call throw a NullReferenceException.
	/// </summary>
	private readonly IZenmetorAnalytic _concrete;
	/// <summary>
	/// Private nested type, so only this class can reach this LoggerSingleton subclass; its
	/// constructor assigns the logger name.
	/// </summary>
	private class Logger : LoggerSingleton<Logger> { public Logger() { SetLoggerName("Package.ZenmetorAnalytic");}}
	
	public AnalyticClientLogging(IZenmetorAnalytic concrete) {
		_concrete = concrete;
	}
	
	/// <summary>
	/// The six-argument overload goes to the wrapped six-argument overload, not to the dictionary
	/// one, so the wrapped client decides how to treat a missing data dictionary.
	/// </summary>
	void IZenmetorAnalytic.LogEvent( string name, string st1, string st2, string st3, int level, int val ) {
		_concrete.LogEvent(name, st1, st2, st3, level, val);
	}
	
	void IZenmetorAnalytic.LogEvent( string name, string st1, string st2, string st3, int level, int val, Dictionary<string, object> data ) {
			_concrete.LogEvent(name, st1, st2, st3, level, val, data);
	}
	
	/// <summary>
	/// The setter keeps no copy here; the value lives only in the wrapped client, and reads return
	/// whatever that client reports.
	/// </summary>
	string IZenmetorAnalytic.gameProvidedUserID {
		get {
			string id = _concrete.gameProvidedUserID;
			return id;
		}
		set {
			_concrete.gameProvidedUserID = value;
		}
	}
	/// <summary>
	/// This property is read-only in the interface, so the wrapper exposes only a getter.
	/// </summary>
	string IZenmetorAnalytic.serviceProvidedUserID {
		get {
			string id = _concrete.serviceProvidedUserID;
			return id;
		}
	}
	string IZenmetorAnalytic.deviceID {
		get {
			string id = _concrete.deviceID;
			return id;
		}
	}
	string IZenmetorAnalytic.environmentName { 
		get { 
			string val = _concrete.environmentName;
			return val;
		}
	}
	string IZenmetorAnalytic.gameName {
		get { 
			string val = _concrete.gameName;
			return val;
		}
	}
	/// <summary>
	/// The seconds value is passed as given, with no range check at this layer.
	/// </summary>
	void IZenmetorAnalytic.SetHeartbeatPeriod( int seconds ) {
		_concrete.SetHeartbeatPeriod(seconds);
	}
	/// <summary>
	/// Price is in US cents, so a 4.99 dollar purchase arrives as 499.
	/// </summary>
	void IZenmetorAnalytic.LogIAP( int priceInUSCents, string productId, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		_concrete.LogIAP(priceInUSCents, productId, missionId, missionType, tier, HCBalance, SCBalance, secondsInGame, userData);
	}
	void IZenmetorAnalytic.LogTutorialStepComplete( string stepName, int stepNumber, int secondsInGame, Dictionary<string, object> userData ) {
		_concrete.LogTutorialStepComplete(stepName, stepNumber, secondsInGame, userData);
	}
	void IZenmetorAnalytic.LogMissionResolution( MissionResolution resolution, string failureReason, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		_concrete.LogMissionResolution(resolution, failureReason, missionId, missionType, tier, HCBalance, SCBalance, secondsInGame, userData);
	}
	/// <summary>
	/// Argument order is kept exactly; the cost and both balances go through as plain ints with no
	/// conversion.
	/// </summary>
	void IZenmetorAnalytic.LogCurrencySink( int cost, CurrencySinkType currency, string thirdCurrencyName, string item, string itemCategory, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		_concrete.LogCurrencySink(cost, currency, thirdCurrencyName, item, itemCategory, missionId, missionType, tier, HCBalance, SCBalance, secondsInGame, userData);
	}
	void IZenmetorAnalytic.LogCurrencySource( int cost, CurrencySourceType currency, string thirdCurrencyName, string source, string sourceType, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData ) {
		_concrete.LogCurrencySource(cost, currency, thirdCurrencyName, source, sourceType, missionId, missionType, tier, HCBalance, SCBalance, secondsInGame, userData);
	}
	
	
} //endclass

} //endnamespace
