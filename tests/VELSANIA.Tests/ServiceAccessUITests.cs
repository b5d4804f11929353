/*
 * Drives the ServiceAccess plugin end to end through the simulated Android host against a local
 * TestServer. Each test calls InServiceAccess, which selects a server profile, logs in and opens
 * the plugin's summary, then acts on the screen text dump. The tests change server data with
 * server.Change and read it back through ServerController over the app's own session. Because the
 * app's requests are asynchronous, WaitForServer polls until they land. Cleanup disconnects,
 * finishes every activity and deletes the profile, since AndroidHost state is static and the next
 * test starts from it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Plugins.ServiceAccess.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.Plugins.ServiceAccess.Core.Resources.Strings;
using Xunit;

namespace VELSANIA.Tests
{
    public class ServiceAccessUITests
    {
        // An 8x6 screenshot, for a controller whose screen changed.
        private const string NEW_SCREEN = "iVBORw0KGgoAAAANSUhEUgAAAAgAAAAGCAIAAABxZ0isAAAAEUlEQVR4nGNQaFDAihgGUgIAjSwkASLb7TUAAAAASUVORK5CYII=";

        /// <summary>
        /// Builds the line an alert dialog's message takes in the screen dump, so
        /// WaitFor(Alert(text)) waits until the dialog showing that text is up.
        /// </summary>
        private static string Alert(string message)
        {
            return "#android:message \"" + message + "\"";
        }

        /// <summary>Closes the app: what it posted runs, then its activities finish.</summary>
        private static void CloseApp()
        {
            // The first Pump runs posted work before anything finishes. Each loop pass then
            // finishes the current activity and pumps so the next one becomes current. The cap of
            // 100 passes bounds the loop if CurrentActivity never clears.
            AndroidHost.Pump();
            for (int i = 0; i < 100 && AndroidHost.CurrentActivity != null; i++)
            {
                AndroidHost.CurrentActivity.Finish();
                AndroidHost.Pump();
            }
        }

        /// <summary>
        /// Starts the app (after closing the one an earlier test left) with a selected server profile for the user, logs in through the login
        /// screen, opens ServiceAccess from the left menu and runs the job on the screen it shows;
        /// then logs out, closes the app and removes the profile.
        /// </summary>
        private static void InServiceAccess(string server, string user, string password, Action<string> job)
        {
            // AndroidHost is shared across tests, so the app an earlier test left open is closed
            // before a new TestApp starts.
            CloseApp();
            var app = new TestApp();
            var profiles = new ServerProfileController();
            // SaveAuth keeps the password in the profile; the activation check compares against
            // it, which is why clearing the selected profile makes even the right password fail.
            var profile = new ServerProfileTable { DisplayName = "Farm", Uri = server, Username = user, Password = password, SaveAuth = true };
            profiles.Add(profile);
            profiles.SetSelectedProfile(profile);
            // The try starts only after the profile is added and selected, so the finally block
            // always has a profile to delete, even if login or the job throws.
            try
            {
                TestApp.Login(server, user, password);
                AndroidHost.OpenDrawer(true);
                // The row is found by its text rather than a fixed index, so the position of
                // Service Access among the other plugins doesn't matter.
                var menu = TestApp.Texts(AndroidHost.DumpScreen(), "left_menu_text").ToList();
                Assert.Contains("Service Access", menu);
                AndroidHost.PickRow(menu.IndexOf("Service Access"), "LeftMenu_ListView");
                // WaitFor returns the dump once a controller name is shown, so the job starts on a
                // loaded summary.
                job(TestApp.WaitFor("#ServiceAccess_ControllerName"));
            }
            finally
            {
                // The session is ended before the activities are finished, and the app is disposed
                // before its profile is deleted.
                CoreManager.Instance.Machine.Disconnect();
                AndroidHost.Wait(500);
                CloseApp();
                app.Dispose();
                profiles.Delete(profile);
            }
        }

        /// <summary>
        /// Opens the right menu and picks row 1, the switch that asks for the password. It types
        /// the password and confirms with the dialog's positive button; it doesn't wait for the
        /// outcome.
        /// </summary>
        private static void Activate(string password)
        {
            AndroidHost.OpenDrawer(false);
            AndroidHost.PickRow(1, "RightMenu_ListView");
            TestApp.WaitFor("#ServiceAccessRemote_txt_password");
            AndroidHost.TypeText("ServiceAccessRemote_txt_password", password);
            AndroidHost.Tap("android:button1");
        }

        private static JToken ServerController(string id)
        {
            // Asks the server, through the logged-in machine, for its controller list. Single
            // throws if the id is missing or repeated. The serviceaccess object returned holds the
            // active and touch fields the tests check.
            var items = CoreManager.Instance.Machine.CreateRequest("wa/api/controllers").Request().ParseAsJsToken()["items"];
            return items.Single(c => (string)c["id"] == id)["serviceaccess"];
        }

        /// <summary>
        /// Polls up to 100 times at 50 ms, about 5 s, then asserts once more so that a timeout
        /// fails the test instead of passing silently.
        /// </summary>
        private static void WaitForServer(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                AndroidHost.Wait(50);
            }
            Assert.True(done());
        }

        [Fact]
        public void SummaryListsTheControllersUnderTheirLocations()
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    Assert.Contains("#action_bar_txt_title \"Service Access\"", screen);
                    // Location headers and controller names alternate in one list, in server
                    // order, so row 1 is Climate 1 and row 3 is Alarm unit.
                    Assert.Equal(new[] { "North farm/House 1", "Climate 1", "North farm/House 2", "Alarm unit", "North farm/House 1/Pen 1", "Feed 1" },
                        TestApp.Texts(screen, "ServiceAccess_ControllerName"));
                });
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SummaryAlertsWhenTheListFailsOrIsEmpty(bool fails)
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    // A string where an array belongs makes the list fail, and an empty array
                    // leaves it empty; both must give the same connection-error alert. Picking row
                    // 3 of the right menu makes the summary load the changed data.
                    server.Change(data => data["controllers"] = fails ? (JToken)"broken" : new JArray());
                    AndroidHost.OpenDrawer(false);
                    AndroidHost.PickRow(3, "RightMenu_ListView");

                    TestApp.WaitFor(Alert(ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError));
                    AndroidHost.Tap("android:button1");
                    // After the alert is dismissed, the same text stays on screen as the
                    // no-controller label.
                    Assert.Contains("#ServiceAccess_Txt_NoController \"" + ServiceAccessStrings.ServiceAccess_Summary_Lbl_ConnectionError + "\"", AndroidHost.DumpScreen());
                });
            }
        }

        [Fact]
        public void RemoteScreenShowsTheScreenshotAndSendsTouchesOnceActivated()
        {
            using (var server = new TestServer())
            {
                // The original screenshot is read from the server's data file before any change,
                // so it can be put back later.
                var screenshot = (string)JObject.Parse(File.ReadAllText(server.DataFile))["controllers"][0]["screen"];
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    AndroidHost.PickRow(1, "ServiceAccess_List");
                    // 5x3 is the size of the original screenshot; the title confirms the remote
                    // screen opened for row 1.
                    Assert.Contains("#action_bar_txt_title \"Climate 1\"", TestApp.WaitFor("#ServiceAccessRemote_RemoteView [bitmap 5x3]"));
                    // The changed screenshot only shows after right-menu row 2 asks for it again,
                    // when the dump reports 8x6.
                    server.Change(data => data["controllers"][0]["screen"] = NEW_SCREEN);
                    AndroidHost.OpenDrawer(false);
                    AndroidHost.PickRow(2, "RightMenu_ListView");
                    TestApp.WaitFor("#ServiceAccessRemote_RemoteView [bitmap 8x6]");

                    Activate("farm123");
                    WaitForServer(() => (bool)ServerController("c1")["active"]);
                    // The controller's screen changes back (its session stays active).
                    server.Change(data =>
                    {
                        data["controllers"][0]["screen"] = screenshot;
                        data["controllers"][0]["serviceaccess"]["active"] = true;
                    });
                    // Touched once the new screenshot is on screen (a touch while none is shows the no-image label).
                    TestApp.WaitFor("#ServiceAccessRemote_RemoteView [bitmap 5x3]", 3000);
                    AndroidHost.Tap("ServiceAccessRemote_RemoteView");
                    WaitForServer(() => ServerController("c1")["touch"] != null);
                    // The tap on the view is expected to reach the server as this exact touch
                    // object.
                    Assert.Equal(new JObject { ["x"] = 0, ["y"] = 0, ["width"] = 8, ["height"] = 6 }, ServerController("c1")["touch"]);

                    // Taking write access away while the session is active must bring up the
                    // permission-revoked alert.
                    server.Change(data => data["users"][0]["write"] = false);
                    TestApp.WaitFor(Alert(ServiceAccessStrings.ServiceAccess_Remote_Dlg_PermissionRevoked));
                });
            }
        }

        /// <summary>A wrong password, or none to check against when the login was typed in without a server profile.</summary>
        [Theory]
        [InlineData(true, "wrong")]
        [InlineData(false, "farm123")]
        public void ActivationWithAWrongPasswordOrNoSavedProfileGivesTheWrongPasswordAlert(bool profileSelected, string password)
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    if (!profileSelected)
                    {
                        // With no selected profile there is no saved password to check against, so
                        // the typed correct password is refused.
                        new ServerProfileController().SetSelectedProfile(null);
                    }
                    AndroidHost.PickRow(1, "ServiceAccess_List");
                    TestApp.WaitFor("[bitmap 5x3]");

                    Activate(password);

                    TestApp.WaitFor(Alert(VELSANIA.Core.Resources.Strings.Strings.App_Dialog_InvalidPassword));
                    // A refused activation never reaches the server: c1 stays inactive.
                    Assert.False((bool)ServerController("c1")["active"]);
                });
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void LeavingOrRefreshingAnActivatedRemoteScreenDeactivatesTheController(bool refresh)
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    AndroidHost.PickRow(1, "ServiceAccess_List");
                    TestApp.WaitFor("[bitmap 5x3]");
                    Activate("farm123");
                    WaitForServer(() => (bool)ServerController("c1")["active"]);
                    // The screen refreshed after the activation's answer shows that the app has it too.
                    server.Change(data =>
                    {
                        data["controllers"][0]["screen"] = NEW_SCREEN;
                        data["controllers"][0]["serviceaccess"]["active"] = true;
                    });
                    TestApp.WaitFor("[bitmap 8x6]");

                    // Either path must end the session: right-menu row 2 reloads the screen, and
                    // Back leaves it.
                    if (refresh)
                    {
                        AndroidHost.OpenDrawer(false);
                        AndroidHost.PickRow(2, "RightMenu_ListView");
                        // A touch before the new screenshot comes finds the image view cleared.
                        AndroidHost.Tap("ServiceAccessRemote_RemoteView");
                    }
                    else
                    {
                        AndroidHost.Back();
                    }

                    // The test only passes once the server records c1 as inactive.
                    WaitForServer(() => !(bool)ServerController("c1")["active"]);
                });
            }
        }

        /// <summary>The prompt cancelled, which switches off again (one request), then the password typed: one activation.</summary>
        [Theory]
        [InlineData(1, "c1", "[bitmap 5x3]")]
        [InlineData(3, "c2", "Service access inactive")]
        public void ActivationAfterACancelledPasswordPromptIsSentOnce(int row, string id, string shown)
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    // Row 1 is c1 with a screenshot; row 3 is c2, whose web page shows the
                    // inactive text, so both remote screen kinds are covered.
                    AndroidHost.PickRow(row, "ServiceAccess_List");
                    TestApp.WaitFor(shown);
                    AndroidHost.OpenDrawer(false);
                    AndroidHost.PickRow(1, "RightMenu_ListView");
                    TestApp.WaitFor("#ServiceAccessRemote_txt_password");
                    // button2 is the dialog's negative button, which cancels the prompt.
                    AndroidHost.Tap("android:button2");

                    Activate("farm123");
                    WaitForServer(() => (bool)ServerController(id)["active"]);
                    // The extra second lets a duplicate activation arrive before counting. Two
                    // PUTs are expected: the switch-off after the cancel and the single
                    // activation.
                    AndroidHost.Wait(1000);

                    Assert.Equal(2, server.Requests.Count(r => r == "PUT /wa/api/controllers/" + id + "/activation"));
                });
            }
        }

        [Fact]
        public void ActivationWithoutWriteAccessKeepsThePermissionAlert()
        {
            // The TestServer constructor takes an edit applied to its data, here removing the
            // first user's write access from the start.
            using (var server = new TestServer(data => data["users"][0]["write"] = false))
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    AndroidHost.PickRow(1, "ServiceAccess_List");
                    TestApp.WaitFor("[bitmap 5x3]");
                    AndroidHost.OpenDrawer(false);
                    AndroidHost.PickRow(1, "RightMenu_ListView");

                    TestApp.WaitFor(Alert(ServiceAccessStrings.ServiceAccess_Remote_Dlg_NoPermission));
                    // The switch goes off again, which sends a deactivation; its answer changes no alert.
                    AndroidHost.Wait(2000);
                    // After the deactivation's answer has had time to arrive, exactly one alert
                    // message is on screen, still the no-permission one.
                    Assert.Equal(new[] { ServiceAccessStrings.ServiceAccess_Remote_Dlg_NoPermission }, TestApp.Texts(AndroidHost.DumpScreen(), "android:message"));
                });
            }
        }

        [Fact]
        public void WebRemoteLoadsThePageThroughItsCacheAndReloadsItMirrored()
        {
            using (var server = new TestServer())
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    AndroidHost.PickRow(3, "ServiceAccess_List");
                    // The page loads off the main loop, so between two turns of it the progress shows.
                    for (int i = 0; i < 200 && !Regex.IsMatch(AndroidHost.DumpScreen(), "#ServiceAccessRemote_lblLoadProgress \"\\d+ %\""); i++)
                    {
                        Thread.Sleep(50);
                        AndroidHost.Pump();
                    }
                    Assert.Matches("#ServiceAccessRemote_lblLoadProgress \"\\d+ %\"", AndroidHost.DumpScreen());

                    screen = TestApp.WaitFor("#ServiceAccessRemote_WebView \"House 2 controller Service access inactive\"");
                    Assert.DoesNotContain("#ServiceAccessRemote_lblLoadProgress", screen);
                    var cache = Path.Combine(TestCore.DataFolder, "Documents", (server.Uri + "/sa/controllers/c2").Replace(":", "").Replace("/", "").Replace(".", ""), "3f2a1b");
                    Assert.Equal("document.title='House 2 controller';", File.ReadAllText(Path.Combine(cache, "js", "app.3f2a1b.js")));
                    Assert.True(File.Exists(Path.Combine(cache, "css", "app.3f2a1b.css")));

                    AndroidHost.OpenDrawer(false);
                    AndroidHost.PickRow(2, "RightMenu_ListView");
                    TestApp.WaitFor("#ServiceAccessRemote_WebView \"House 2 controller Screen mirror\"");
                    // Mirror mode is stored in the app database as the string "true" under
                    // UseMirrorAccess; Reset is called afterwards so the setting doesn't follow
                    // into later tests.
                    Assert.Equal("true", CoreManager.Instance.AppDb.DbAccess.GetAllItems<ServiceAccessSettingsTable>().Single(r => r.KeyField == "UseMirrorAccess").Value);
                    ServiceAccessSetting.Instance.Reset();
                });
            }
        }

        [Fact]
        public void WebRemoteShowsTheNoPermissionPageWithoutWriteAccess()
        {
            using (var server = new TestServer(data => data["users"][0]["write"] = false))
            {
                InServiceAccess(server.Uri, "farmer", "farm123", screen =>
                {
                    AndroidHost.PickRow(3, "ServiceAccess_List");

                    // Whitespace runs in the resource text are collapsed to single spaces to match
                    // the way the WebView text appears in the dump.
                    TestApp.WaitFor("#ServiceAccessRemote_WebView \"" + Regex.Replace(ServiceAccessStrings.ServiceAccess_Remote_Web_NoPermission, "\\s+", " ") + "\"");
                });
            }
        }

        [Fact]
        public void DemoModeShowsTheDemoScreenshotAndRefusesActivation()
        {
            // The server address "demo" runs the app in demo mode with its own controllers, so no
            // TestServer is started.
            InServiceAccess("demo", "demo", "demo", screen =>
            {
                Assert.Equal(new[] { "North farm/House 1", "DOL 2400 Demo AlarmUnit", "North farm/House 2", "Climate Demo" }, TestApp.Texts(screen, "ServiceAccess_ControllerName"));

                AndroidHost.PickRow(1, "ServiceAccess_List");
                TestApp.WaitFor("#ServiceAccessRemote_RemoteView [bitmap 5x3]");
                AndroidHost.OpenDrawer(false);
                AndroidHost.PickRow(1, "RightMenu_ListView");

                // In demo mode the activation switch brings up the demo-mode alert instead of the
                // password prompt.
                TestApp.WaitFor(Alert(ServiceAccessStrings.ServiceAccess_Error_DemoMode));
            });
        }
    }
}
