/*
 * Parses the server's version info into an API version and a map of plugin entries by name, then
 * answers range and feature checks against them. VersionHolder turns "major.minor" text into two
 * ints and compares them numerically, and every check builds its bounds as VersionHolders too.
 * Before SetVersionInfo is called, or after Clear, the API version is 0.0 and no plugin is known.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VELSANIA.Core.VersionManager
{
    public class VersionHolder
    {
        public VersionHolder(string version)
        {
            // Null counts as 0.0, a missing minor counts as 0, and parts after the minor are
            // ignored, so "5" is 5.0 and "2.3.1" is 2.3; non-numeric parts make int.Parse throw.
            var parts = (version ?? "0.0").Split('.');
            Major = int.Parse(parts[0]);
            Minor = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        }

        public int Major { get; private set; }

        public int Minor { get; private set; }

        public int CompareTo(VersionHolder other)
        {
            // Compares numbers, not text, so 2.10 is newer than 2.9.
            return Major != other.Major ? Major.CompareTo(other.Major) : Minor.CompareTo(other.Minor);
        }

        public override string ToString()
        {
            return Major + "." + Minor;
        }
    }

    /// <summary>
    /// Answers from the server's version info (its API version, and its plugins with their
    /// versions and features) what the connected server supports.
    /// </summary>
    public class ServerVersionManager
    {
        private VersionHolder mApiVersion = new VersionHolder("0.0");

        private Dictionary<string, JToken> mPlugins = new Dictionary<string, JToken>();

        /// <summary>Takes the info: {"apiVersion", "plugins": [{"name", "version", "features"}]}.</summary>
        public void SetVersionInfo(JToken info)
        {
            mApiVersion = new VersionHolder((string)info["apiVersion"]);
            // A plugin name that appears twice makes ToDictionary throw.
            mPlugins = info["plugins"].ToDictionary(p => (string)p["name"]);
        }

        public void Clear()
        {
            mApiVersion = new VersionHolder("0.0");
            mPlugins = new Dictionary<string, JToken>();
        }

        public VersionHolder ApiVersion
        {
            get { return mApiVersion; }
        }

        public bool IsIgnoredAPIVersion(params string[] versions)
        {
            return versions.Any(v => new VersionHolder(v).CompareTo(mApiVersion) == 0);
        }

        public bool IsWithinSupportedAPIVersion(string min, string max)
        {
            // Both ends are inclusive: with min "2.0" and max "3.0", version 3.0 passes and 3.1
            // does not.
            return mApiVersion.CompareTo(new VersionHolder(min)) >= 0 && mApiVersion.CompareTo(new VersionHolder(max)) <= 0;
        }

        public bool IsServerPluginSupported(string plugin, string feature = "")
        {
            JToken info;
            if (!mPlugins.TryGetValue(plugin, out info))
            {
                return false;
            }
            // An empty feature asks only whether the plugin is present; otherwise its features
            // array must hold that exact string, and a plugin without a features array fails.
            return string.IsNullOrEmpty(feature) || (info["features"]?.Values<string>().Contains(feature) ?? false);
        }

        public bool IsWithinSupportedServerPluginVersion(string plugin, string min, string max)
        {
            if (!mPlugins.ContainsKey(plugin))
            {
                return false;
            }
            var version = GetServerPluginVersion(plugin);
            return version.CompareTo(new VersionHolder(min)) >= 0 && version.CompareTo(new VersionHolder(max)) <= 0;
        }

        /// <summary>The plugin's version; 0.0 when the server has no such plugin.</summary>
        public VersionHolder GetServerPluginVersion(string plugin)
        {
            JToken info;
            return new VersionHolder(mPlugins.TryGetValue(plugin, out info) ? (string)info["version"] : null);
        }
    }
}
