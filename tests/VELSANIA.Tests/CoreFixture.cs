using System;
using System.IO;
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

        public static CoreManager Start(string folder = null)
        {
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
    }
}
