/*
 * Exposes the alarm plugin's localized texts as static properties. Each getter looks its key up in
 * one shared ResourceManager for the current Culture on every read.
 */
using System.Globalization;
using System.Resources;

namespace VELSANIA.Plugins.Alarm.Core.Resources.Strings
{
    /// <summary>The alarm texts, from AlarmStrings.resx.</summary>
    public class AlarmStrings
    {
        private static readonly ResourceManager sResourceManager = new ResourceManager(typeof(AlarmStrings));

        /// <summary>
        /// When null, the ResourceManager falls back to the thread's current UI culture. Because
        /// every getter reads this on each call, setting it switches all texts at once.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string Alarm_Plugin_DisplayName => sResourceManager.GetString("Alarm_Plugin_DisplayName", Culture);

        public static string AlarmService_Connected_ContentText => sResourceManager.GetString("AlarmService_Connected_ContentText", Culture);

        public static string AlarmService_Disconnected_ContentText => sResourceManager.GetString("AlarmService_Disconnected_ContentText", Culture);

        public static string AlarmService_OneNewAlarm_Text => sResourceManager.GetString("AlarmService_OneNewAlarm_Text", Culture);

        public static string AlarmService_NewAlarms_Text => sResourceManager.GetString("AlarmService_NewAlarms_Text", Culture);

        /// <summary>
        /// Used as a format string that receives the alarm count, as the summary view does with
        /// string.Format.
        /// </summary>
        public static string AlarmService_TotalAlarms_Text => sResourceManager.GetString("AlarmService_TotalAlarms_Text", Culture);
    }
}
