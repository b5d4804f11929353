/*
 * Tests connecting and server profiles against the core alone. Connect starts a fresh core,
 * records the machine's states while it connects and returns the event of the awaited state. The
 * tests check the exact order of states up to Connected and what the login stores, the error of an
 * unsupported API version, and that profiles and the selected one survive a restart from the same
 * data folder.
 */
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Plugins;
using VELSANIA.Core.States;
using Xunit;

namespace VELSANIA.Tests
{
    public class LoginTests
    {
        private static CoreStateChangedEventArgs Connect(string uri, string user, string password, SystemCoreState until)
        {
            var core = TestCore.Start();
            using (var states = new StateRecorder(core.Machine))
            {
                core.Machine.Connect(uri, user, password);
                // Returning inside the using disposes the recorder right after the awaited state.
                return states.WaitFor(until);
            }
        }

        [Fact]
        public void ConnectRunsTheStatesAndStoresTheVersionInfoAndRights()
        {
            using (var server = new TestServer())
            {
                var core = TestCore.Start();
                using (var states = new StateRecorder(core.Machine))
                {
                    core.Machine.Connect(server.Uri, "guest", "guest");
                    states.WaitFor(SystemCoreState.Connected);
                    // The exact list fails on any missing, extra or reordered state.
                    Assert.Equal(new[]
                    {
                        SystemCoreState.Connecting, SystemCoreState.CONNECTION_STARTED, SystemCoreState.CONNECTION_WAIT_COMPLETE,
                        SystemCoreState.SYSTEM_AUTHENTICATED, SystemCoreState.Online, SystemCoreState.Foreground,
                        SystemCoreState.DataLoaded, SystemCoreState.FeatureReady, SystemCoreState.Running, SystemCoreState.Connected
                    }, states.Names);
                }
                Assert.True(core.VersionManager.IsServerPluginSupported(ServerPluginList.LOCATION_KV, ServerPluginList.LOCATION_KV_FEATURE_LAYER));
                Assert.Equal(2, core.VersionManager.GetServerPluginVersion(ServerPluginList.CONTROLLERS).Major);
                Assert.Equal("Sample farm", core.ServerSettings.ServerName);
                Assert.True(SecurityAccessController.IsGuestUser());
                // A guest login makes the server settings read-only.
                Assert.True(core.ServerSettings.ReadOnly);
                Assert.True(core.AppSettings.IsLoggedIn);
                var db = core.ServerDb.DbAccess;
                // The login fills the server database: four cached locations, the units and the
                // key infos.
                Assert.Equal(4, db.GetItemsCount<VELSANIA.Core.Main.Session.Model.LocationsCacheTable>());
                Assert.Equal("°C", db.Find<VELSANIA.Core.Main.Session.Model.UnitsTable>("degC").Symbol);
                Assert.True(db.Find<VELSANIA.Plugins.Common.KeyValues.Core.Model.KeyInfosCacheTable>("LayerProdCategory/EggWeight").Advanced);
            }
        }

        [Fact]
        public void UnsupportedApiVersionFails()
        {
            using (var server = new TestServer(data => data["apiVersion"] = "3.0"))
            {
                // A failed connection ends back in INITIALIZING, whose event carries the error.
                var failed = Connect(server.Uri, "farmer", "farm123", SystemCoreState.INITIALIZING);
                Assert.Equal((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_NOT_SUPPORTED_VERSION, failed.CurrentState.Error.Code);
            }
        }

        [Fact]
        public void ServerProfilesAreKeptAndTheSelectedOneSurvivesARestart()
        {
            var folder = TestCore.NewDataFolder();
            TestCore.Start(folder);
            var profiles = new ServerProfileController();
            var barn = new ServerProfileTable { DisplayName = "Barn", Uri = "http://barn", Username = "u", Password = "p", SaveAuth = true };
            var id = profiles.Add(barn);
            profiles.Add(new ServerProfileTable { DisplayName = "Attic", Uri = "http://attic" });
            barn.DisplayName = "Big barn";
            // Edit keeps the row's id and stores the new name.
            profiles.Edit(id, barn);
            profiles.SetSelectedProfile(barn);
            // The profiles come back sorted by name, so "Attic" comes before "Big barn".
            Assert.Equal(new[] { "Attic", "Big barn" }, profiles.GetData().Select(p => p.DisplayName));

            // Starting again on the same folder stands for an app restart; the selection must be
            // read back from storage.
            TestCore.Start(folder);
            Assert.Equal("Big barn", new ServerProfileController().GetSelectedProfile().DisplayName);
            profiles.Delete(barn);
            // Deleting the selected profile also clears the selection.
            Assert.Null(profiles.GetSelectedProfile());
        }
    }
}
