using System;

namespace Calvirel.BrabeLor.Utils
{
    /// <summary>
    /// Converts between timeline units and times. One unit is one device-independent pixel of the
    /// timeline and one tenth of a second of the movie.
    /// </summary>
    public static class SelfDefineConvert
    {
        /// <summary>
        /// Ticks of time in one timeline unit: a tenth of a second.
        /// </summary>
        public const long TicksPerUnit = TimeSpan.TicksPerSecond / 10;

        /// <summary>
        /// The time span of a number of units, for example 2 units give 0.2 seconds.
        /// </summary>
        public static TimeSpan ConvertDoubleToTimeSpan(double units)
        {
            return TimeSpan.FromTicks((long)Math.Round(units * TicksPerUnit));
        }

        /// <summary>
        /// The earliest date plus the time span of a number of units; a caller that keeps only
        /// the time of day sees values past one day wrap around.
        /// </summary>
        public static DateTime ConvertDoubleToDateTime(double units)
        {
            return DateTime.MinValue + ConvertDoubleToTimeSpan(units);
        }

        /// <summary>
        /// The number of units of a time span, the inverse of ConvertDoubleToTimeSpan.
        /// </summary>
        public static double ConvertTimeSpanToDouble(TimeSpan time)
        {
            return (double)time.Ticks / TicksPerUnit;
        }

        /// <summary>
        /// Cuts or pads with zeros the fraction of a second in the text of a TimeSpan to the given
        /// number of digits: "00:01:02.3456789" gives "00:01:02.345" and "00:01:02" gives
        /// "00:01:02.000" for 3 digits.
        /// </summary>
        public static string FormatString(string time, int digits)
        {
            // The fraction follows the seconds, so its dot is the first one after the last colon;
            // a dot before the hours separates the days.
            int dot = time.IndexOf('.', time.LastIndexOf(':') + 1);
            string fraction = dot < 0 ? string.Empty : time.Substring(dot + 1);
            string whole = dot < 0 ? time : time.Substring(0, dot);
            return whole + "." + fraction.PadRight(digits, '0').Substring(0, digits);
        }
    }
}
