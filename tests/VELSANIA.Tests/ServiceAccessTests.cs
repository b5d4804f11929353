/*
 * Tests the service-access plugin against a test server. It covers the supported state for edited
 * manifests and users, the controller list, remote screenshots and touches, activation, the
 * five-second poll, the web view width, the remote access URL and demo mode. The controllers
 * answer through events, so the helpers subscribe, start the call and wait up to ten seconds on a
 * ManualResetEventSlim. Screens records each OnRemoteScreen with its arrival time under a lock and
 * wakes waiters with Monitor.PulseAll, so tests can wait for the n-th screenshot and compare
 * times. ServerController and ServerScreen take expectations from the server's live state and seed
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Common.Plugins;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.States;
using VELSANIA.Plugins.ServiceAccess.Core;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    public class ServiceAccessTests
    {
        /// <summary>
        /// Asks the server, through the connected machine, for its controller list and returns the
        /// one with the id; Single throws if it is absent or duplicated.
        /// </summary>
        private static JToken ServerController(string id)
        {
            var items = CoreManager.Instance.Machine.CreateRequest("wa/api/controllers").Request().ParseAsJsToken()["items"];
            return items.Single(c => (string)c["id"] == id);
        }

        private static byte[] ServerScreen(string id)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "farm.json")));
            // The seed file stores each screenshot in base64, so decoding gives the exact bytes
            // the client must receive.
            return Convert.FromBase64String((string)data["controllers"].Single(c => (string)c["id"] == id)["screen"]);
        }

        private static ControllersEventArgs GetAllControllers()
        {
            ControllersEventArgs result = null;
            var done = new ManualResetEventSlim();
            var controller = new ServiceAccessMainController();
            controller.OnControllersData += (s, e) => { result = e; done.Set(); };
            // The handler is attached before the request so a quick answer is not missed.
            controller.GetAllControllers(true);
            Assert.True(done.Wait(10000));
            return result;
        }

        /// <summary>Collects the screenshots a controller raises, with the time each came.</summary>
        private sealed class Screens
        {
            /// <summary>
            /// Guarded by locking on the list itself; every read, add and wait goes through that
            /// lock.
            /// </summary>
            private readonly List<(DateTime time, RemoteScreenEventArgs args)> mScreens = new List<(DateTime, RemoteScreenEventArgs)>();

            public Screens(ServiceAccessController controller)
            {
                controller.OnRemoteScreen += (s, e) =>
                {
                    lock (mScreens)
                    {
                        // The time is taken on arrival; the timing tests compare these times.
                        mScreens.Add((DateTime.Now, e));
                        Monitor.PulseAll(mScreens);
                    }
                };
            }

            public int Count
            {
                get { lock (mScreens) { return mScreens.Count; } }
            }

            public (DateTime time, RemoteScreenEventArgs args) WaitFor(int count, int timeout = 10000)
            {
                lock (mScreens)
                {
                    // The deadline is fixed once, so an early wake-up only shortens the remaining
                    // wait instead of restarting it.
                    var end = DateTime.Now.AddMilliseconds(timeout);
                    while (mScreens.Count < count)
                    {
                        var left = end - DateTime.Now;
                        // Monitor.Wait releases the lock while waiting so the handler can add and
                        // pulse; a false return on timeout, or a deadline already passed, fails
                        // the assertion.
                        Assert.True(left > TimeSpan.Zero && Monitor.Wait(mScreens, left), "screenshot " + count + " not raised");
                    }
                    // count is 1-based: WaitFor(2) returns the second screenshot.
                    return mScreens[count - 1];
                }
            }
        }

        private static ActivateAccessEventArgs Activate(ServiceAccessController controller, bool activate)
        {
            ActivateAccessEventArgs result = null;
            var done = new ManualResetEventSlim();
            // Each call adds another handler to the controller; every test calls this once per
            // controller.
            controller.OnActivateServiceAccess += (s, e) => { result = e; done.Set(); };
            controller.ActivateServiceAccess(activate);
            Assert.True(done.Wait(10000));
            return result;
        }

        [Fact]
        public void HostCreatesTheCorePluginThatAnswersItsSupportedState()
        {
            // The CONTROLLERS plugin at version 2.1 is incompatible, and a guest gets
            // UnSupported_GuestUser even with the unedited manifest.
            var cases = new (Action<JObject> change, string user, PluginSupportedState state)[]
            {
                (data => data["apiVersion"] = "2.0", "farmer", PluginSupportedState.APINotSupported),
                (data => data["plugins"].Single(p => (string)p["name"] == "CONTROLLERS").Remove(), "farmer", PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE),
                (data => data["plugins"].Single(p => (string)p["name"] == "CONTROLLERS")["version"] = "2.1", "farmer", PluginSupportedState.ServerIncompatibleVersion),
                (data => { }, "guest", PluginSupportedState.UnSupported_GuestUser),
                (data => { }, "farmer", PluginSupportedState.FullySupported)
            };
            foreach (var c in cases)
            {
                // The guest case logs in with guest credentials; all others log in as the farmer.
                TestCore.AssertSupportedState(c.change, c.state, uri => TestCore.Connect(uri, c.user, c.user == "guest" ? "guest" : "farm123").PluginHost.GetServiceAccessPlugin());
            }
        }

        [Fact]
        public void MainControllerRaisesTheControllersWithServiceAccessByLocation()
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);

                var result = GetAllControllers();

                Assert.True(result.IsSuccess);
                // The list holds one entry per location, so c1 appears twice under different
                // names; only c2 uses web-based service access.
                Assert.Equal(new[]
                {
                    ("c1", "Climate 1", "North farm/House 1", false),
                    ("c2", "Alarm unit", "North farm/House 2", true),
                    ("c1", "Feed 1", "North farm/House 1/Pen 1", false)
                }, result.Controllers.Select(c => (c.Id, c.Name, c.LocationName, c.IsServiceAccessWebBased)));
                Assert.Equal("AA:BB:CC:DD:EE:02", result.Controllers.Single(c => c.Id == "c2").MacAddress);
            }
        }

        [Theory]
        [InlineData("farmer", "farm123", true)]
        [InlineData("guest", "guest", false)]
        public void RemoteScreenRaisesTheScreenshotAndTheWriteAccess(string user, string password, bool hasWriteAccess)
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri, user, password);
                var controller = new ServiceAccessController();
                var screens = new Screens(controller);
                // Polling starts before the first request and stops once the first screenshot
                // arrives.
                controller.StartDataPoll();
                controller.GetRemoteScreen("c1", 800, 480);

                var screen = screens.WaitFor(1).args;
                controller.StopDataPoll();

                Assert.True(screen.IsSuccess);
                // Both users get the same image; only the write access differs.
                Assert.Equal(ServerScreen("c1"), screen.ScreenShot);
                Assert.Equal(hasWriteAccess, screen.HasWriteAccess);
            }
        }

        [Fact]
        public void TouchReachesTheServerAndTheNextScreenshotFollowsAtOnce()
        {
            // The first controller starts with service access already active.
            using (var server = new TestServer(data => data["controllers"][0]["serviceaccess"]["active"] = true))
            {
                TestCore.Connect(server.Uri);
                var controller = new ServiceAccessController();
                var screens = new Screens(controller);
                controller.StartDataPoll();
                controller.GetRemoteScreen("c1", 800, 480);
                var first = screens.WaitFor(1).time;

                // The touch is sent at (10, 20) on a 400 by 240 view; the next screenshot must
                // follow within three seconds of the first, well before the five-second poll.
                controller.TouchScreen(10, 20, 400, 240);

                var second = screens.WaitFor(2).time;
                controller.StopDataPoll();
                Assert.True(second - first < TimeSpan.FromSeconds(3));
                // The server keeps the last touch together with its view size, read back from its
                // live controller list.
                Assert.Equal(new JObject { ["x"] = 10, ["y"] = 20, ["width"] = 400, ["height"] = 240 }, ServerController("c1")["serviceaccess"]["touch"]);
            }
        }

        [Theory]
        [InlineData("farmer", "farm123", true, true)]
        [InlineData("guest", "guest", true, false)]
        public void ActivationIsStoredOnTheServerAndReported(string user, string password, bool activate, bool activated)
        {
            // The server starts in the state opposite to the request, so a stored change is
            // visible.
            using (var server = new TestServer(data => data["controllers"][0]["serviceaccess"]["active"] = !activate))
            {
                TestCore.Connect(server.Uri, user, password);
                var controller = new ServiceAccessController("c1");

                var result = Activate(controller, activate);

                Assert.Equal(activated, result.Activated);
                // For the guest, activation is refused: Activated is false, IsSuccess is false,
                // and the server keeps its starting inactive state.
                Assert.Equal(activate == activated, result.IsSuccess);
                // The farmer's request is stored as asked; the guest's leaves the opposite
                // starting value.
                Assert.Equal(activate == activated ? activate : !activate, (bool)ServerController("c1")["serviceaccess"]["active"]);
            }
        }

        [Fact]
        public void PollFetchesEveryFiveSecondsUntilStopped()
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                var controller = new ServiceAccessController();
                var screens = new Screens(controller);
                controller.StartDataPoll();
                controller.GetRemoteScreen("c1", 800, 480);

                var first = screens.WaitFor(1).time;
                var second = screens.WaitFor(2).time;
                // The second screenshot comes from the next poll, 4.5 to 10 seconds after the
                // first.
                Assert.InRange((second - first).TotalSeconds, 4.5, 10);

                controller.StopDataPoll();
                // After StopDataPoll a new request raises nothing within 1.2 seconds, so the count
                // stays at 2.
                controller.GetRemoteScreen("c1", 800, 480);
                Thread.Sleep(1200);
                Assert.Equal(2, screens.Count);
            }
        }

        /// <summary>The width of the controller's page settings; 1280 for a controller not cached or a width that is not a number.</summary>
        [Theory]
        [InlineData("c2", null, 1024)]
        [InlineData("c2", "device-width", 1280)]
        [InlineData("c9", null, 1280)]
        public void WebViewWidthComesFromTheControllersPageSettings(string controllerId, string webWidth, int width)
        {
            // The second seeded controller is c2; the override replaces its page width. With no
            // override the width is 1024. "device-width" is not a number, so the width falls back
            // to 1280.
            using (var server = new TestServer(data => { if (webWidth != null) data["controllers"][1]["webWidth"] = webWidth; }))
            {
                TestCore.Connect(server.Uri);
                // Fetching all controllers fills the cache the width is read from; c9 is never
                // cached and falls back to 1280.
                GetAllControllers();

                Assert.Equal(width, new ServiceAccessController(controllerId).GetWebViewWidth(controllerId).GetAwaiter().GetResult());
            }
        }

        [Theory]
        [InlineData("127.0.0.1:5080", false, false, "http://127.0.0.1:5080/sa/controllers/c2")]
        [InlineData("https://farm.example", true, false, "https://farm.example/sa/controllers/c2/screenmirror.html")]
        [InlineData("https://farm.example", true, true, "https://farm.example/sa/controllers/c2")]
        public void RemoteAccessUrlFollowsTheStoredMirrorSetting(string serverUri, bool mirror, bool baseOnly, string url)
        {
            var core = TestCore.Start();
            core.AppSettings.SavedServerUri = serverUri;
            var controller = new ServiceAccessController("c2");
            controller.Settings.UseMirrorAccess = mirror;
            controller.Settings.Update();

            // The setting is stored as lower-case "true" or "false" in the app database row keyed
            // UseMirrorAccess.
            Assert.Equal(mirror.ToString().ToLowerInvariant(), core.AppDb.DbAccess.GetAllItems<ServiceAccessSettingsTable>().Single(r => r.KeyField == "UseMirrorAccess").Value);
            Assert.Equal(url, controller.GetRemoteAccessUrl("c2", baseOnly));
            // Reset clears the stored setting before the next case.
            controller.Settings.Reset();
        }

        [Fact]
        public void DemoModeAnswersTheControllersAndTheDemoScreenshot()
        {
            // Demo mode answers from bundled mock data, so no TestServer is started.
            TestCore.Connect("demo");
            Assert.Equal(new[] { ("demo-1", "DOL 2400 Demo AlarmUnit", "North farm/House 1"), ("demo-2", "Climate Demo", "North farm/House 2") },
                GetAllControllers().Controllers.Select(c => (c.Id, c.Name, c.LocationName)));

            var controller = new ServiceAccessController();
            var screens = new Screens(controller);
            controller.GetRemoteScreen("demo-1", 800, 480);

            var demo = Path.Combine(CoreManager.Instance.MockDataPath, "Plugins/ServiceAccess/StaticValues/DemoServiceAccess.png");
            // The screenshot must match the bundled demo PNG byte for byte, with no poll started.
            Assert.Equal(File.ReadAllBytes(demo), screens.WaitFor(1).args.ScreenShot);
        }
    }
}
