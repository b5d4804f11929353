namespace VELSANIA.UI
{
    /// <summary>What this build of the app is.</summary>
    public static class BuildConfig
    {
#if DEBUG
        public const string BuildType = "debug";
#else
        public const string BuildType = "release";
#endif
    }
}
