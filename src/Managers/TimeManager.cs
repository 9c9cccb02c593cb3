using System;

namespace BRINOLIO.Managers
{
    /// <summary>
    /// Converts the servers' timestamps (milliseconds since 1970-01-01 UTC, as Java writes them)
    /// into local time and into the short text the chat shows.
    /// </summary>
    public class TimeManager : BaseManager<TimeManager>
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static DateTime JavaTimeStampToDateTime(long javaTimeStamp)
        {
            return TimeManager.epoch.AddMilliseconds(javaTimeStamp).ToLocalTime();
        }

        /// <summary>
        /// Hours and minutes for a time of today, the date in front for an older one.
        /// </summary>
        public static string DateTimeToText(DateTime dateTime)
        {
            if (dateTime.Date == DateTime.Now.Date)
            {
                return dateTime.ToString("HH:mm");
            }

            return dateTime.ToString("dd.MM.yyyy HH:mm");
        }
    }
}
