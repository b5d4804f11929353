/*
 * Holds one shared string constant, PLUGIN_NAME, for the plugin-name key.
 */
namespace VELSANIA.UI
{
    public static class NotificationIntent
    {
        public const string PLUGIN_NAME = "PluginName";
    }
}
