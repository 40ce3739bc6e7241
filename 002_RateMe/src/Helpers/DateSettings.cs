using System;

namespace RateMe.Helpers
{
    /// <summary>
    /// The custom range's times of day until others are picked: the whole day.
    /// </summary>
    public class DateSettings
    {
        public DateTime TimeFromDefault { get; } = DateTime.Today;

        public DateTime TimeToDefault { get; } = DateTime.Today.AddDays(1).AddMilliseconds(-1);
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Whether the time of day lies from fromTime's to toTime's time of day, both included; a
        /// window that passes midnight wraps.
        /// </summary>
        public static bool IsBetween(this DateTime time, DateTime fromTime, DateTime toTime)
        {
            var t = time.TimeOfDay;
            return fromTime.TimeOfDay <= toTime.TimeOfDay
                ? t >= fromTime.TimeOfDay && t <= toTime.TimeOfDay
                : t >= fromTime.TimeOfDay || t <= toTime.TimeOfDay;
        }
    }
}
