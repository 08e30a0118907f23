/*
 * Defines the contract every analytics client meets, plus the enums its typed event methods take.
 * Callers log generic events with three strings, a level and a value, optionally with a data
 * dictionary. Dedicated methods cover purchases, tutorial steps, mission outcomes and currency
 * spent or earned. Identity and configuration are read-only, except gameProvidedUserID, which
 * callers can set.
 */
using System.Collections.Generic;

namespace Zenmetor.ZenmetorAnalytic {
	/// <summary>
	/// Ordinals start at zero, so MISSION_STARTED is 0 and MISSION_FAILED is 2.
	/// </summary>
	public enum MissionResolution{MISSION_STARTED, MISSION_COMPLETED, MISSION_FAILED}
	public enum CurrencySinkType {HC_SINK, SC_SINK, TC_SINK}
	public enum CurrencySourceType {HC_SOURCE, SC_SOURCE, TC_SOURCE}
	
	public interface IZenmetorAnalytic {

		void LogEvent(string name, string st1, string st2, string st3, int level, int val);
		void LogEvent(string name, string st1, string st2, string st3, int level, int val, Dictionary<string, object> data);
		string gameProvidedUserID { get; set; }
		string serviceProvidedUserID { get; }
		string deviceID { get; }
		string environmentName { get; }	//e.g. "beta"
		string gameName { get; }
		void SetHeartbeatPeriod(int seconds);
		/// <summary>
		/// Price is an int of US cents, not a fractional dollar amount.
		/// </summary>
		void LogIAP(int PriceInUSCents, string productId, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData);
		void LogTutorialStepComplete(string stepName, int stepNumber, int secondsInGame, Dictionary<string, object> userData);
		void LogMissionResolution(MissionResolution resolution, string failureReason, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData);
		void LogCurrencySink(int cost, CurrencySinkType currency, string thirdCurrencyName, string item, string itemCategory, string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData);
		void LogCurrencySource(int cost, CurrencySourceType currency, string thirdCurrencyName, string source, string sourceType,string missionId, string missionType, string tier, int HCBalance, int SCBalance, int secondsInGame, Dictionary<string, object> userData);
	}
				
} //end namespace
