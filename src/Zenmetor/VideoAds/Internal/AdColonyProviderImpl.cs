/*
 * Wraps the static AdColony API as a rewarded-video provider: it configures the SDK once, forwards
 * reward results, and relays video start and finish only while activated. Configuration lives in
 * static fields, so the first instance constructed fixes the app, the zones and the tracked zone
 * for every instance after it. Show and isAvailable both check that same tracked zone.
 */
using System;
using Zenmetor.VideoAds;
using Zenmetor.VideoAds.Providers;
using UnityEngine;


namespace Zenmetor.VideoAds.Internal
{
    public class AdColonyProviderImpl : IProviderImpl
    {
        private static bool _adColonyInitialized;
        private static string _debugInfo = string.Empty;
        private static string _adColonyZoneId;

        public event Action onStarted;
        public event Action onFinished;
        public event Action<uint> onReward;

        public string debugInfo
        {
            get { return _debugInfo; }
        }

        /// <summary>
        /// The shorter constructors pass null for the user id and for the additional zones.
        /// </summary>
        public AdColonyProviderImpl(string adColonyAppVersion, string adColonyAppId, string adColonyZoneId)
            : this(adColonyAppVersion, adColonyAppId, adColonyZoneId, null)
        {
        }

        public AdColonyProviderImpl(string adColonyAppVersion, string adColonyAppId, string adColonyZoneId,
                                    string userId)
            : this(adColonyAppVersion, adColonyAppId, adColonyZoneId, userId, null)
        {
        }

        public AdColonyProviderImpl(string adColonyAppVersion, string adColonyAppId, string adColonyZoneId,
                                    string userId, string[] additionalZonesToInit)
        {
            // Only the first construction in the process runs this block; later instances ignore
            // all their arguments, and the result handler stays attached to that first instance,
            // so only its onReward is raised by results.
            if (!_adColonyInitialized)
            {
                if (userId != null)
                {
                    AdColony.SetCustomID(userId);
                }
                string[] zonesToInit;
                // The tracked zone is appended after any extra zones: extras {'z1','z2'} with zone
                // 'm' configure {'z1','z2','m'}.
                if ((additionalZonesToInit != null) && (additionalZonesToInit.Length > 0))
                {
                    zonesToInit = new string[additionalZonesToInit.Length + 1];
                    Array.Copy(additionalZonesToInit, zonesToInit, additionalZonesToInit.Length);
                    zonesToInit[additionalZonesToInit.Length] = adColonyZoneId;
                }
                else
                {
                    zonesToInit = new[] {adColonyZoneId};
                }
                _adColonyZoneId = adColonyZoneId;
                AdColony.Configure(adColonyAppVersion, adColonyAppId, zonesToInit);
                AdColony.OnV4VCResult += AdColonyResultDelegate;
                _debugInfo = "\nAdColony\nAppVersion:" + adColonyAppVersion + "\nApplication Id:" + adColonyAppId +
                             "\nZone Id:" + adColonyZoneId + (userId == null ? string.Empty : ("\nUser Id:" + userId));
                _adColonyInitialized = true;
            }
        }

        /// <summary>
        /// Activate and Deactivate must alternate; calling Activate twice attaches each handler
        /// twice, so every start and finish would be reported twice.
        /// </summary>
        public void Activate()
        {
            AdColony.OnVideoStarted += AdColonyVideoStarted;
            AdColony.OnVideoFinished += AdColonyVideoFinished;
        }

        public void Deactivate()
        {
            AdColony.OnVideoStarted -= AdColonyVideoStarted;
            AdColony.OnVideoFinished -= AdColonyVideoFinished;
        }

        /// <summary>
        /// When the zone has no video ready, this does nothing and no event fires.
        /// </summary>
        public void Show()
        {
            if (AdColony.IsV4VCAvailable(_adColonyZoneId))
            {
                AdColony.ShowV4VC(false, _adColonyZoneId);
            }
        }

        public bool isAvailable
        {
            get { return AdColony.IsV4VCAvailable(_adColonyZoneId); }
        }

        public uint GetExpectedReward()
        {
            return (uint)AdColony.GetV4VCAmount(null);
        }

        private void AdColonyVideoStarted()
        {
            if (onStarted != null)
            {
                onStarted();
            }
        }

        /// <summary>
        /// The adShown flag is not passed on; onFinished fires for either value.
        /// </summary>
        private void AdColonyVideoFinished(bool adShown)
        {
            if (onFinished != null)
            {
                onFinished();
            }
        }

        /// <summary>
        /// Rewards are raised only for successful results, with the amount cast from int to uint.
        /// </summary>
        private void AdColonyResultDelegate(bool success, string name, int amount)
        {
            if (success && onReward != null)
            {
                onReward((uint)amount);
            }
        }

        private class Logger : LoggerSingleton<Logger>
        {
            public Logger()
            {
                LoggerSingleton<Logger>.SetLoggerName("Package.VideoAds.AdColonyProviderImpl");
            }
        }
    }
}
