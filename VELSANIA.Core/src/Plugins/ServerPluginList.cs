namespace VELSANIA.Core.Plugins
{
    /// <summary>The names of the server's plugins and features, as its version info gives them.</summary>
    public static class ServerPluginList
    {
        public const string LOCATION_KV = "LOCATION_KV";
        public const string LOCATION_KV_FEATURE_LAYER = "LAYER";
        public const string BATCH = "BATCH";
        public const string CAMERA = "CAMERA";
        public const string CONTROLLERS = "CONTROLLERS";
        public const string PUSH = "PUSH";
    }
}
