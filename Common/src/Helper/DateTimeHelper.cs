using System;
using System.Globalization;

namespace Common.Helper
{
    /// <summary>
    /// Date and time conversions between the server's text format (ISO 8601) and the app.
    /// </summary>
    public static class DateTimeHelper
    {
        public const string WebAccessFormat = "yyyy-MM-ddTHH:mm:ss";

        public static bool TryParseFromWebAccessFormat(string text, out DateTimeOffset value)
        {
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out value);
        }

        public static string ParseToWebAccessFormat(DateTime value)
        {
            return value.ToString(WebAccessFormat, CultureInfo.InvariantCulture);
        }

        public static DateTimeOffset ExtractDateOnly(DateTimeOffset value)
        {
            return new DateTimeOffset(value.Date, value.Offset);
        }

        /// <summary>The date in the current culture's short (or long) date pattern.</summary>
        public static string ParseToDateString(DateTime value, bool isShort)
        {
            return value.ToString(isShort ? "d" : "D", CultureInfo.CurrentCulture);
        }

        public static string ParseToDateTimeString(DateTime value, bool isShort)
        {
            return value.ToString(isShort ? "g" : "G", CultureInfo.CurrentCulture);
        }

        /// <summary>The next full hour (14:20 gives 15:00; 15:00 stays).</summary>
        public static DateTime RoundHourUp(DateTime value)
        {
            var hour = new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, value.Kind);
            return hour == value ? hour : hour.AddHours(1);
        }
    }
}
