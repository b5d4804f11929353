using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Common.Plugins;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELSANIA.Tests
{
    /// <summary>Starts the core on a fresh data folder, as the app does at its start.</summary>
    public static class TestCore
    {
        public static string NewDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "velsania-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The app's data folder for the whole run: the plugins keep their settings objects, as in the app.</summary>
        public static readonly string DataFolder = NewDataFolder();

        private static bool sStarted;

        public static CoreManager Start(string folder = null)
        {
            // The plugins' settings singletons bind to the first folder the core opens; as in the app, that is the run's own.
            if (folder != null && !sStarted)
            {
                Start();
            }
            sStarted = true;
            var core = CoreManager.Instance;
            core.DataFolder = folder ?? DataFolder;
            core.Initialize(ApplicationInfo.ApplicationModeType.DebugApp, new[] { "en" }, "debug");
            return core;
        }

        /// <summary>Starts the core and logs in, as the app does at its login.</summary>
        public static CoreManager Connect(string uri, string user = "farmer", string password = "farm123")
        {
            var core = Start();
            using (var states = new StateRecorder(core.Machine))
            {
                core.Machine.Connect(uri, user, password);
                states.WaitFor(VELSANIA.Core.States.SystemCoreState.Connected);
            }
            return core;
        }

        /// <summary>Runs call on this thread on a device whose culture writes decimals with a comma (de-DE).</summary>
        public static void OnACommaDecimalDevice(Action call)
        {
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                call();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        /// <summary>Runs call and returns the event args that the handler receives.</summary>
        public static T Raised<T>(Action<Action<object, T>> add, Action<Action<object, T>> remove, Action call)
        {
            var result = default(T);
            var done = new ManualResetEventSlim();
            Action<object, T> handler = (s, e) => { result = e; done.Set(); };
            add(handler);
            call();
            Assert.True(done.Wait(10000));
            remove(handler);
            return result;
        }

        /// <summary>Logs in to a server with this change and checks the plugin's supported state, as it answers it and as the login set it.</summary>
        public static void AssertSupportedState(Action<JObject> change, PluginSupportedState state, Func<string, IPlugin> pluginAfterLogin)
        {
            using (var server = new TestServer(change))
            {
                var plugin = pluginAfterLogin(server.Uri);
                Assert.Equal(state, plugin.GetPluginSupportedState());
                Assert.Equal(state, plugin.SupportedState);
            }
        }
    }
}
