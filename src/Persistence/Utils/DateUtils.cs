using System;

namespace Persistence.Utils
{
    /// <summary>
    /// Conversions between DateTime and the Unix timestamps (whole seconds since 1970-01-01 UTC)
    /// that the game server sends and stores.
    /// </summary>
    public static class DateUtils
    {
        static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The UTC time of a timestamp.
        /// </summary>
        public static DateTime FromUnixTimestamp(long timestamp)
        {
            return UnixEpoch.AddSeconds(timestamp);
        }

        /// <summary>
        /// Seconds since the epoch; a Local time is converted to UTC first, an Unspecified one is
        /// taken as UTC.
        /// </summary>
        public static double ToUnixTimestamp(DateTime dateTime)
        {
            if (dateTime.Kind == DateTimeKind.Local)
            {
                dateTime = dateTime.ToUniversalTime();
            }
            return Math.Floor((dateTime - UnixEpoch).TotalSeconds);
        }
    }
}
