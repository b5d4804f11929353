/*
 * Holds shared string keys and two integer codes as compile-time constants, with no state or
 * behavior, so callers elsewhere pass or compare these exact values.
 */
namespace VELSANIA.Plugins.Alarm.UI
{
    public static class AlarmIntent
    {
        public const string PLUGIN_NAME = "PluginName";
        public const string ALARM_FRAGMENT = "AlarmFragment";

        /// <summary>
        /// The two codes must stay distinct (0 and 1), since anything that branches on them tells
        /// summary from detail by value alone.
        /// </summary>
        public const int ALARM_SUMMARY = 0;
        public const int ALARM_DETAIL = 1;
        public const string ALARM_TYPE = "AlarmType";

        public const string ALARM_CATEGORY = "AlarmCategory";
        public const string ALARM_CATEGORY_ICON = "AlarmCategoryIcon";
        public const string ALARM_NAME = "AlarmName";
        public const string ALARM_DESCRIPTION = "AlarmDescription";
        public const string ALARM_LOCATION_ID = "AlarmLocationId";
        public const string ALARM_LOCATION = "AlarmLocation";
        public const string ALARM_TIME = "AlarmTime";
        public const string ALARM_IS_ACKNOWLEDGE = "AlarmIsAcknowledge";
    }
}
