/*
 * Binds the analytics client to native code linked into the app, reached through P/Invoke. The
 * constructor starts the native session and registers a static callback; native code calls it when
 * login completes, and it fires the caller's Action at most once. LogEvent splits the data
 * dictionary into numeric and string key/value arrays built in reusable instance lists, passes
 * them natively, then empties the lists. Dispose ends the native session.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using AOT;
using Logger = Zenmetor.Logging.Logger;

namespace Zenmetor.ZenmetorAnalytic {
//code for Cocoa OSX or iOS
public class AnalyticsClientCocoa : AnalyticsClientBase {

	/// <summary>
	/// "__Internal" selects functions statically linked into the app binary instead of a separately
	/// loaded library.
	/// </summary>
	private	const string	DLLIMPORT_NAME = "__Internal";
	/// <summary>
	/// Scratch lists reused by LogEvent and emptied after each call, so they hold entries only
	/// while one call runs.
	/// </summary>
	private readonly List<string> _stringKeys = new List<string>(10);
	private readonly List<string> _stringValues = new List<string>(10);
	private readonly List<string> _numKeys = new List<string>(10);
	private readonly List<double> _numValues = new List<double>(10);
	/// <summary>
	/// Static, so only the most recent constructor's callback is kept; a second instance created
	/// before login finishes replaces the first one's.
	/// </summary>
	private static Action loginFinished;
	
	[DllImport( DLLIMPORT_NAME )] private static extern void ZenmetorAnalytic_startSession(int region, string accountId, string identityPoolId, string unauthRoleArn, string authRoleArn, bool enableDebugLog,
	                                                                                 string streamName, string appName, string environment, string userID, Action callback);
	[DllImport( DLLIMPORT_NAME )] private static extern void ZenmetorAnalytic_endSession();
	[DllImport( DLLIMPORT_NAME )] private static extern void ZenmetorAnalytic_trackRevenue(int val);
	
	/// <summary>
	/// Strings go as Ansi byte strings; the uint counts tell native code how many entries each
	/// array holds, and a null array always goes with a count of zero.
	/// </summary>
	[DllImport( DLLIMPORT_NAME, CharSet = CharSet.Ansi )] private static extern void ZenmetorAnalytic_logEvent(string name, string st1, string st2, string st3, int level, int val, 
	                                                                                                      string[] stringKeys, string[] stringValues, uint stringPairsCount,
	                                                                                                      string[] numKeys, double[] values, uint numPairsCount );
	[DllImport(DLLIMPORT_NAME)] private static extern IntPtr ZenmetorAnalytic_getServiceProvidedUserID();
	[DllImport(DLLIMPORT_NAME)] private static extern void ZenmetorAnalytic_setGameProvidedUserID(string userId);
	[DllImport(DLLIMPORT_NAME)] private static extern IntPtr ZenmetorAnalytic_getDeviceID();

	[DllImport(DLLIMPORT_NAME)] private static extern void ZenmetorAnalytic_setHeartbeatPeriod(int seconds);
	
	
	public AnalyticsClientCocoa(AWSRegion region, string accountId, string identityPoolId, string unauthRoleArn, string authRoleArn, string streamName, string appName, string environment, bool nativeVerboseLogging, string userID,  Action callback) {
		// Stored before the native call so loginCallback finds it even if native code calls back
		// during startSession.
		loginFinished = callback;
		_environmentName = environment;
		_appName = appName;
		// The region goes across as its ordinal, e.g. USWest2 becomes 3.
		ZenmetorAnalytic_startSession((int)region, accountId, identityPoolId, unauthRoleArn, authRoleArn, nativeVerboseLogging, streamName, appName, environment, userID, loginCallback);
	}
	
	public override void Dispose() {
		ZenmetorAnalytic_endSession();
	}
	
	/// <summary>
	/// Marks this static method as one native code may call back into under AOT compilation, where
	/// only static methods can serve as such callbacks.
	/// </summary>
	[MonoPInvokeCallback(typeof(Action))]
	private static void loginCallback() {
		if (loginFinished != null) {
			loginFinished();
			// Cleared after invoking, so any later native call does nothing.
			loginFinished = null;
		}
	}
	
	public override void LogEvent( string name, string st1, string st2, string st3, int level, int val, Dictionary<string, object> data ) {
		
		if (data != null) {
			foreach (var pair in data) {

				// Null values are skipped, so their keys never reach native code.
				if (pair.Value == null) continue;

				Type keyTypeRef = pair.Value.GetType();
				// Primitives other than bool and char go as doubles, e.g. an int 5 becomes 5.0;
				// bool, char, string, decimal and other objects go through ToString, e.g. true
				// becomes "True".
				if (keyTypeRef.IsPrimitive && keyTypeRef != typeof(bool) && keyTypeRef != typeof(char)) {
					_numKeys.Add(pair.Key);
					_numValues.Add(Convert.ToDouble(pair.Value));
				}
				else {
					_stringKeys.Add(pair.Key);
					_stringValues.Add(pair.Value.ToString());
				}
			}
			// Empty lists become null arrays with count 0, so a dictionary holding only nulls
			// sends the same as no dictionary.
			ZenmetorAnalytic_logEvent(name, st1, st2, st3, level, val, _stringKeys.Count <= 0 ? null : _stringKeys.ToArray(), _stringValues.Count <= 0 ? null : _stringValues.ToArray(), (uint)_stringValues.Count,
			                     _numKeys.Count <= 0 ? null : _numKeys.ToArray(), _numValues.Count <= 0 ? null : _numValues.ToArray(), (uint)_numValues.Count);
			// Clearing here leaves the lists empty for the next call.
			_numKeys.Clear ();
			_numValues.Clear ();
			_stringKeys.Clear ();
			_stringValues.Clear ();
		}
		else {
			ZenmetorAnalytic_logEvent(name, st1, st2, st3, level, val, null, null, 0, null, null, 0);
		}
	}
	
	public override string serviceProvidedUserID {
		get {
			IntPtr result = ZenmetorAnalytic_getServiceProvidedUserID();
			// PtrToStringAnsi copies the native characters into a managed string; a zero pointer
			// yields null.
			return Marshal.PtrToStringAnsi(result);
		}
	}
	
	public override string gameProvidedUserID {
		set {
			// Only the setter is overridden, so reads come from the base, which stores the value
			// before native code receives it.
			base.gameProvidedUserID = value;
			ZenmetorAnalytic_setGameProvidedUserID(value);
		}
	}
	
	public override string deviceID {
		get {
			IntPtr result = ZenmetorAnalytic_getDeviceID();
			return Marshal.PtrToStringAnsi(result);
		}
	}	
	
	public override void SetHeartbeatPeriod( int seconds ) {
		ZenmetorAnalytic_setHeartbeatPeriod( seconds );
	}
	
	/// <summary>
	/// Overrides the base hook; the int goes to native code unchanged.
	/// </summary>
	protected override void TrackRevenue( int val ) {
		ZenmetorAnalytic_trackRevenue( val );
	}
	
}

}
