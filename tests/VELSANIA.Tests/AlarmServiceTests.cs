/*
 * Drives the running app against a TestServer to check the alarm service's notifications: the
 * connection notification, the alarm notification and what a tap on it opens, their removal on
 * logout and on exit, the push-device registration sent at login, and the reconnect after a boot
 * broadcast. Each test starts from a removed task through StartApp, so the service runs again with
 * the settings the test writes. It then logs in, changes the server's data through Change and
 * waits on the dumped screen text. The nested usings dispose the app before the server. Tests that
 * shorten PingRateInterval or RefreshRateInterval reset that one setting at the end, so later
 * tests run with the stored default.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Plugins.Alarm.UI.Services;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>The alarm service's notifications, push registration and the reconnect on boot, in the running app.</summary>
    public class AlarmServiceTests
    {
        /// <summary>
        /// Text of the connection notification once logged in; "Sample farm" is the test server's
        /// name, as LoginTests asserts.
        /// </summary>
        private const string CONNECTED = "Layer: Connected to Sample farm";
        /// <summary>
        /// Text of notification 2 for the single alarm the test server starts with.
        /// </summary>
        private const string ONE_ALARM = "Notification 2: 1 new alarm: High temperature / House 1 is above 30 °C";

        /// <summary>The app started anew: swiped away first, so its alarm service starts again with this run's settings.</summary>
        private static TestApp StartApp()
        {
            AndroidHost.RemoveTask();
            return new TestApp();
        }

        /// <summary>
        /// Disconnects the machine directly rather than through the UI, then waits until the login
        /// button is on screen, the sign that the app is back on the login page.
        /// </summary>
        private static void LogOut()
        {
            CoreManager.Instance.Machine.Disconnect();
            TestApp.WaitFor("#login_btn_login");
        }

        [Fact]
        public void ConnectionNotificationShowsTheConnectionAndItsLoss()
        {
            using (var server = new TestServer())
            {
                using var app = StartApp();
                var settings = CoreManager.Instance.AppSettings;
                // A 300 ms ping lets the app notice the lost server soon after it is disposed. The
                // value is stored by Update before Login, so the connection runs with it.
                settings.PingRateInterval = 300;
                settings.Update();
                TestApp.Login(server.Uri);
                TestApp.WaitFor(CONNECTED);

                // Disposing here stops the server answering mid-test; the outer using calls
                // Dispose on it once more at the end.
                server.Dispose();
                TestApp.WaitFor("Layer: Not connected to the farm");

                LogOut();
                // Reset with a name restores just that setting; it runs only if every wait before
                // it succeeded.
                settings.Reset(nameof(settings.PingRateInterval));
            }
        }

        [Fact]
        public void NewAlarmsPostTheAlarmNotificationAndNoAlarmsClearIt()
        {
            using (var server = new TestServer())
            {
                using var app = StartApp();
                var settings = CoreManager.Instance.AppSettings;
                // A 300 ms refresh makes the alarm fetch repeat quickly, so each server change
                // below shows up within the waits.
                settings.RefreshRateInterval = 300;
                settings.Update();
                TestApp.Login(server.Uri);
                TestApp.WaitFor(ONE_ALARM);
                // One alarm: the tap opens the alarm plugin's detail of it.
                Assert.True(AndroidHost.TapNotification(2));
                TestApp.WaitFor("#AlarmDetail_Txt_Description \"House 1 is above 30 °C\"");
                TestApp.WaitFor("#AlarmDetail_Txt_Location \"House 1\"");

                var water = new JObject
                {
                    ["id"] = "A2", ["displayName"] = "Water", ["description"] = "No water in house 2",
                    ["location"] = "H2", ["generationTime"] = "2026-12-14T06:10:00"
                };
                // Adding A2 gives two alarms, one of them new, so the text names the new one and
                // gives the total instead of the description.
                server.Change(data => ((JArray)data["alarms"]).Add(water));
                TestApp.WaitFor("Notification 2: 1 new alarm: Water / 2 alarms in total");

                // Several: the summary of the active alarms.
                Assert.True(AndroidHost.TapNotification(2));
                TestApp.WaitFor("#AlarmSummary_Txt_AlarmCount \"2 alarms in total\"");
                TestApp.WaitFor("#AlarmSummaryListRow_Txt_Name \"Water\"");

                server.Change(data => data["alarms"] = new JArray());
                // WaitUntil polls until the text is gone, because an empty alarm list removes the
                // notification rather than changing it.
                TestApp.WaitUntil(screen => !screen.Contains("Notification 2"), "no alarm notification");

                // Swiped away while connected, the service started again follows the alarms; swiped
                // away once more, it posts none.
                AndroidHost.RemoveTask();
                // After RemoveTask the service is started again by hand, as the boot or the app
                // would, so it must resume following the alarms.
                app.Application.StartService(new Intent(app.Application, typeof(AlarmService)));
                server.Change(data => data["alarms"] = new JArray(water));
                TestApp.WaitFor("Notification 2: 1 new alarm: Water / No water in house 2");
                AndroidHost.RemoveTask();
                // A new id makes the alarm look new to any service still running; the 1500 ms wait
                // gives it time to post, and the dump must show no alarm notification.
                server.Change(data => data["alarms"][0]["id"] = "A3");
                AndroidHost.Wait(1500);
                Assert.DoesNotContain("Notification 2", AndroidHost.DumpScreen());
                settings.Reset(nameof(settings.RefreshRateInterval));
            }
        }

        [Fact]
        public void LogoutTakesDownTheNotifications()
        {
            using (var server = new TestServer())
            {
                using var app = StartApp();
                TestApp.Login(server.Uri);
                TestApp.WaitFor(ONE_ALARM);
                LogOut();
                // "Notification " with its trailing space matches any id, so both the connection
                // and the alarm notifications must be gone.
                TestApp.WaitUntil(screen => !screen.Contains("Notification "), "no notification");
            }
        }

        [Fact]
        public void BackOnTheLoginAsksToExitAndYesLeavesNoNotification()
        {
            using var app = StartApp();
            // Port 1 on the loopback address has no listener, so the login fails at once without a
            // TestServer.
            AndroidHost.TypeText("login_txt_server", "http://127.0.0.1:1");
            AndroidHost.TypeText("login_txt_username", "farmer");
            AndroidHost.Tap("login_btn_login");
            TestApp.WaitFor("The server was not found.");
            // button1 is the positive button of the Android dialog; here it dismisses the error.
            AndroidHost.Tap("android:button1");
            TestApp.WaitFor("Layer: Not connected to the farm");

            AndroidHost.Back();
            TestApp.WaitFor("Do you want to exit?");
            // button2 is the negative answer, so the app must stay on the login page with the
            // question closed.
            AndroidHost.Tap("android:button2");
            var screen = AndroidHost.DumpScreen();
            Assert.Contains("#login_btn_login", screen);
            Assert.DoesNotContain("Do you want to exit?", screen);
            AndroidHost.Back();
            AndroidHost.Tap("android:button1");
            // WaitFor returns the screen text it matched; even with the app closed, it must hold
            // no notification.
            Assert.DoesNotContain("Notification ", TestApp.WaitFor("(no activity: the app is closed)"));
        }

        [Fact]
        public void LoginRegistersTheDeviceTokenWithTheServer()
        {
            using (var server = new TestServer())
            {
                using var app = StartApp();
                TestApp.Login(server.Uri);
                TestApp.WaitFor(CONNECTED);
                JToken device = null;
                // Polls the server's data file until it holds a pushDevices entry; the assignment
                // inside the lambda keeps that entry for the asserts, and ?. covers a file with no
                // pushDevices yet.
                TestApp.WaitUntil(screen => (device = JObject.Parse(File.ReadAllText(server.DataFile))["pushDevices"]?.FirstOrDefault()) != null, "push registration");

                // GetToken().Result blocks on the platform task until the device's push token is
                // known.
                Assert.Equal((string)FirebaseMessaging.Instance.GetToken().Result, (string)device["token"]);
                Assert.Equal(CoreManager.Instance.AppSettings.DeviceId, (string)device["deviceId"]);
                Assert.Equal("farmer", (string)device["user"]);
                LogOut();
            }
        }

        [Fact]
        public void BootReconnectsTheLoggedInProfile()
        {
            using (var server = new TestServer())
            {
                using var app = StartApp();
                // The phone went down while logged in with the selected profile.
                var profiles = new ServerProfileController();
                var profile = new ServerProfileTable { DisplayName = "Farm", Uri = server.Uri, Username = "farmer", Password = "farm123", SaveAuth = true };
                profiles.Add(profile);
                profiles.SetSelectedProfile(profile);
                // The logged-in flag is set and stored so that the boot handling finds a logged-in
                // state to restore.
                CoreManager.Instance.AppSettings.IsLoggedIn = true;
                CoreManager.Instance.AppSettings.Update();

                // Exactly one receiver must get the boot broadcast.
                Assert.Equal(1, AndroidHost.SendBootCompleted());

                // Connected and off the login page: the app reconnected with the saved profile and
                // its stored password.
                TestApp.WaitUntil(screen => screen.Contains(CONNECTED) && !screen.Contains("#login_btn_login"), "the app connected");
                LogOut();
                // Deleting the profile keeps later tests from starting with it selected.
                profiles.Delete(profile);
            }
        }
    }
}
