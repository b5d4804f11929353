/*
 * Tests the app shell outside the plugins: login and its errors, logout, server profiles, QR
 * scanning behind the camera permission, connection loss, auto logout, settings, the title color
 * and back navigation. Each test owns a TestApp, plus a TestServer when it needs one, in using
 * blocks so both are disposed. Tests act through AndroidHost taps and typed text, then read
 * results from the screen dump via TestApp.WaitFor or from CoreManager.Instance. Tests that change
 * stored profiles or settings delete or reset them at the end, so later tests start from the
 * defaults.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Android.Gms.Vision.Barcodes;
using VELSANIA.Core;
using VELSANIA.Core.Main.Profile.Controller;
using VELSANIA.Core.Main.Profile.Model;
using VELSANIA.Core.States;
using VELSANIA.UI.Common.Controls;
using VELSANIA.UI.Main;
using VELSANIA.UI.Main.Profile;
using Xunit;

namespace VELSANIA.Tests
{
    public class ShellTests
    {
        [Fact]
        public void LoginOpensTheFirstViewAndTheLeftMenuLogsOut()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                var screen = TestApp.Login(server.Uri);
                // A finished login leaves the login screen, so its button is gone from the dump.
                Assert.DoesNotContain("#login_btn_login", screen);

                AndroidHost.OpenDrawer(true);
                screen = TestApp.WaitFor("#left_menu_txt_farm_name \"Sample farm\"");
                Assert.Contains("#left_menu_text \"Settings\"", screen);
                // Left menu rows are the UI plugins, then Settings, About and Logout. With one
                // plugin, Settings is index 1, About 2 and Logout 3, so the index is computed from
                // the plugin count.
                AndroidHost.PickRow(CoreManager.Instance.PluginHost.GetUIPlugins().Count() + 2, "LeftMenu_ListView");
                TestApp.WaitFor("#login_btn_login");
                Assert.False(CoreManager.Instance.AppSettings.IsLoggedIn);
            }
        }

        [Theory]
        [InlineData("wrong", "The user name or password is not correct.")]
        [InlineData("", "Enter the server address and the user name.")]
        public void LoginErrorsGiveTheirAlertAndStayOnLogin(string address, string alert)
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                // For "wrong", the real server address is typed with a bad password, giving the
                // credentials alert; for "", the empty address gives the missing-fields alert.
                AndroidHost.TypeText("login_txt_server", address == "wrong" ? server.Uri : address);
                AndroidHost.TypeText("login_txt_username", "farmer");
                AndroidHost.TypeText("login_txt_password", "nope");
                AndroidHost.Tap("login_btn_login");
                var screen = TestApp.WaitFor(alert);
                Assert.Contains("#login_btn_login", screen);
                // The alert is dismissed so the test ends with no dialog open.
                AndroidHost.Tap("android:button1");
            }
        }

        [Fact]
        public void UnknownAddressGivesItsAlert()
        {
            using (var app = new TestApp())
            {
                // An address where no server answers must give the not-found alert, not the
                // credentials alert.
                AndroidHost.TypeText("login_txt_server", "http://127.0.0.1:1");
                AndroidHost.TypeText("login_txt_username", "farmer");
                AndroidHost.Tap("login_btn_login");
                Assert.Contains("#login_btn_login", TestApp.WaitFor("The server was not found."));
                AndroidHost.Tap("android:button1");

                // A reconnect fails while the user is in another app; back in the app, the login shows.
                AndroidHost.StartActivity(typeof(Activity));
                // The recorder watches the machine's states, so the test can wait until the failed
                // connect reaches the unauthenticated state.
                using (var states = new StateRecorder(CoreManager.Instance.Machine))
                {
                    CoreManager.Instance.Machine.Connect("http://127.0.0.1:1", "farmer", "", null, true);
                    states.WaitFor(SystemCoreState.SYSTEM_UNAUTHENTICATED);
                }
                // Finishing the other activity brings the app back, which must now show the login.
                AndroidHost.CurrentActivity.Finish();
                TestApp.WaitFor("#login_btn_login");
            }
        }

        [Fact]
        public void ANestedExpandableListMeasuredBeforeItHasAnAdapterIsEmpty()
        {
            using (var app = new TestApp())
            {
                // A null attribute set is passed; measuring with zero specs before any adapter is
                // set must give a height of 0, not throw.
                var list = new NestedExpandableListView(app.Activity, null);
                list.Measure(0, 0);
                Assert.Equal(0, list.MeasuredHeight);
            }
        }

        [Fact]
        public void ProfilesAreAddedCheckedSelectedAndDeleted()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                // All profiles are removed first so the selector opens on its empty message;
                // button3 is the dialog's neutral button, which goes on to the profile list.
                new ServerProfileController().GetData().ForEach(p => new ServerProfileController().Delete(p));
                AndroidHost.Tap("login_lbl_server");
                TestApp.WaitFor("You have no server profiles yet.");
                AndroidHost.Tap("android:button3");
                AndroidHost.Tap("ProfileSelector_Menu_Add");
                AndroidHost.TypeText("profile_editor_txt_displayname", "Barn");
                AndroidHost.TypeText("profile_editor_txt_server", "http://127.0.0.1:1");
                // The editor checks the typed address live: the error icon shows for an address
                // with no server, and the check icon once the live server's address is typed.
                TestApp.WaitFor("[icon ic_error]");
                AndroidHost.TypeText("profile_editor_txt_server", server.Uri);
                TestApp.WaitFor("[icon ic_check]");
                AndroidHost.Tap("profile_editor_chk_saveauthentication");
                AndroidHost.TypeText("profile_editor_txt_username", "farmer");
                AndroidHost.TypeText("profile_editor_txt_password", "farm123");
                AndroidHost.Tap("ProfileEditor_Menu_Save");
                // The saved profile comes back selected, shown checked in the list.
                TestApp.WaitFor("\"Barn\" [checked]");

                AndroidHost.Back();
                // Going back to the login fills it from the selected profile's address and user
                // name.
                var screen = TestApp.WaitFor("#login_txt_username \"farmer\"");
                Assert.Contains("#login_txt_server \"" + server.Uri + "\"", screen);
                AndroidHost.Tap("login_lbl_server");
                AndroidHost.Tap("profile_selector_btn_delete");
                TestApp.WaitFor("Delete this profile?");
                AndroidHost.Tap("android:button1");
                TestApp.WaitFor("You have no server profiles yet.");
                Assert.Empty(new ServerProfileController().GetData());
                AndroidHost.Tap("android:button3");
            }
        }

        [Fact]
        public void AChosenProfileBringsBackTheLoginFilledFromIt()
        {
            var profiles = new ServerProfileController();
            using (var app = new TestApp())
            {
                profiles.GetData().ForEach(profiles.Delete);
                profiles.Add(new ServerProfileTable { DisplayName = "Barn", Uri = "http://barn:8080", Username = "farmer", Password = "farm123", SaveAuth = true });
                profiles.Add(new ServerProfileTable { DisplayName = "Demo", Uri = "demo" });
                profiles.SetSelectedProfile(profiles.GetData().Single(p => p.DisplayName == "Demo"));
                AndroidHost.Tap("login_lbl_server");
                TestApp.WaitFor("\"Demo\" [checked]");
                // Barn was added first, so it is row 0; choosing it replaces Demo's values in the
                // login.
                AndroidHost.Tap("profile_selector_radio_selection", 0);
                var screen = TestApp.WaitFor("#login_txt_server \"http://barn:8080\"");
                Assert.Contains("#login_txt_username \"farmer\"", screen);
                profiles.GetData().ForEach(profiles.Delete);
            }
        }

        [Fact]
        public void TheHundredthProfileIsRefused()
        {
            var profiles = new ServerProfileController();
            using (var app = new TestApp())
            {
                // Profiles are added from the current count up to MAX_PROFILES, so whatever is
                // already stored counts toward the limit. The next add from the selector is then
                // refused with the alert.
                for (int i = profiles.GetData().Count; i < ServerProfileController.MAX_PROFILES; i++)
                {
                    profiles.Add(new ServerProfileTable { DisplayName = "P" + i, Uri = "http://p" });
                }
                AndroidHost.Tap("login_lbl_server");
                AndroidHost.Tap("ProfileSelector_Menu_Add");
                TestApp.WaitFor("You can save at most 99 profiles.");
                AndroidHost.Tap("android:button1");
                profiles.GetData().ForEach(profiles.Delete);
            }
        }

        /// <summary>From the login, with no server profiles, adds one, types its name if given and taps its QR scan button.</summary>
        private static void TapQrScanOfANewProfile(string name = null)
        {
            // Each profile is deleted through a fresh controller; the selector is then opened and
            // its neutral button taken to reach the add menu.
            new ServerProfileController().GetData().ForEach(p => new ServerProfileController().Delete(p));
            AndroidHost.Tap("login_lbl_server");
            AndroidHost.Tap("android:button3");
            AndroidHost.Tap("ProfileSelector_Menu_Add");
            if (name != null)
                AndroidHost.TypeText("profile_editor_txt_displayname", name);
            AndroidHost.Tap("profile_qr_scan");
        }

        [Fact]
        public void QrScanFillsTheAddressAfterTheCameraPermission()
        {
            using (var app = new TestApp())
            {
                // The name typed before the scan is still there when the scanner returns.
                TapQrScanOfANewProfile("Typed first");
                TestApp.WaitFor("#cameraView");
                // The camera, on its own thread, sees the code in two frames before the scanner closes.
                const string ADDRESS = "http://farm.example:8080";
                bool seen = false;
                // BarcodeDetector.Scan feeds one frame holding the code and returns whether it was
                // taken. The && feeds the second frame only if the first was accepted. Join makes
                // the result visible before the assert.
                var camera = new Thread(() => seen = BarcodeDetector.Scan(ADDRESS) && BarcodeDetector.Scan(ADDRESS));
                camera.Start();
                camera.Join();
                Assert.True(seen);
                TestApp.WaitFor("#profile_editor_txt_server \"http://farm.example:8080\"");
                Assert.Contains("#profile_editor_txt_displayname \"Typed first\"", app.Screen);
            }
        }

        [Fact]
        public void QrScanWithTheCameraRefusedShowsTheToastAndOnceAllowedAsksThenOpensTheScanner()
        {
            using (var app = new TestApp())
            {
                // With the camera refused, tapping scan shows the toast instead of the scanner.
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera);
                TapQrScanOfANewProfile();
                TestApp.WaitFor("Toast: The camera is needed to scan the QR code.");

                // Once the refusal is lifted, the first tap doesn't open the scanner yet; only the
                // second tap does.
                AndroidHost.RefusePermission(Android.Manifest.Permission.Camera, false);
                AndroidHost.Tap("profile_qr_scan");
                AndroidHost.Pump();
                Assert.DoesNotContain("#cameraView", app.Screen);
                AndroidHost.Tap("profile_qr_scan");
                TestApp.WaitFor("#cameraView");
            }
        }
    
        [Fact]
        public void ConnectionLossShowsTheLogoutDialogThenTheLogin()
        {
            // The server isn't in a using block because it is disposed mid-test to cut the
            // connection.
            var server = new TestServer();
            using (var app = new TestApp())
            {
                // A 500 ms ping interval makes the loss noticed quickly. The interval is reset at
                // the end so later tests get the default.
                CoreManager.Instance.AppSettings.PingRateInterval = 500;
                CoreManager.Instance.AppSettings.Update();
                TestApp.Login(server.Uri);
                server.Dispose();
                TestApp.WaitFor("The connection to the server was lost.");
                AndroidHost.Tap("android:button1");
                TestApp.WaitFor("#login_btn_login");
                CoreManager.Instance.AppSettings.Reset(nameof(CoreManager.Instance.AppSettings.PingRateInterval));
            }
        }

        [Fact]
        public void AutoLogoutCountsDownATapKeepsTheSessionAndTheEndLogsOut()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                // A 500 ms auto-logout rate brings the warning up soon after login. The positive
                // button keeps the session. The next warning counts down from 9 seconds, and the
                // 15 s wait covers its end and the logout.
                CoreManager.Instance.AppSettings.AutoLogoutRate = 500;
                CoreManager.Instance.AppSettings.Update();
                TestApp.Login(server.Uri);
                TestApp.WaitFor("You will be logged out in");
                AndroidHost.Tap("android:button1");
                AndroidHost.Pump();
                Assert.DoesNotContain("You will be logged out in", app.Screen);
                Assert.True(CoreManager.Instance.Machine.IsConnected);

                TestApp.WaitFor("You will be logged out in 9 seconds.");
                TestApp.WaitFor("#login_btn_login", 15000);
                Assert.False(CoreManager.Instance.Machine.IsConnected);
                CoreManager.Instance.AppSettings.Reset(nameof(CoreManager.Instance.AppSettings.AutoLogoutRate));
            }
        }

        [Fact]
        public void SettingsAreShownChangedStoredAndReset()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                TestApp.Login(server.Uri);
                AndroidHost.OpenDrawer(true);
                // Settings is the row right after the plugins; see the layout in
                // LoginOpensTheFirstViewAndTheLeftMenuLogsOut.
                AndroidHost.Tap("left_menu_text", CoreManager.Instance.PluginHost.GetUIPlugins().Count());
                var screen = TestApp.WaitFor("\"Refresh rate\"");
                TestApp.WaitFor("#action_bar_txt_title \"Settings\"");
                Assert.Contains("\"1 min\"", screen);
                Assert.Contains("\"Never\"", screen);

                AndroidHost.Tap("Setting_RefreshRate");
                // Row 3 of the refresh list is 5 min, stored as 300000 ms.
                AndroidHost.PickRow(3, "Setting_List");
                TestApp.WaitFor("\"5 min\"");
                Assert.Equal(300000, CoreManager.Instance.AppSettings.RefreshRateInterval);

                AndroidHost.OpenDrawer(false);
                // The right menu row puts the refresh rate back to 1 min, 60000 ms.
                AndroidHost.Tap("right_menu_row_text");
                TestApp.WaitFor("\"1 min\"");
                Assert.Equal(60000, CoreManager.Instance.AppSettings.RefreshRateInterval);

                // The language list offers only the languages the app holds texts for.
                AndroidHost.Tap("Setting_Language");
                // Only one language row is offered, for en.
                Assert.Contains("#setting_row_text1 \"en\"", TestApp.WaitFor("#Setting_List (1 rows)"));
            }
        }

        [Fact]
        public void ATitleColorSetBeforeTheScreenIsResumedIsShown()
        {
            using (var app = new TestApp())
            {
                var profiles = ProfileSelectorFragment.NewInstance();
                // The color is set while the fragment isn't yet added, and must still show once it
                // is. Red appears as ARGB #FFFF0000 in the dump.
                profiles.TitleBarTitleColor = Android.Graphics.Color.Red;
                ((BaseActivity)app.Activity).SwitchContent(profiles, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
                TestApp.WaitFor("#action_bar_txt_title \"Server profiles\" [color #FFFF0000]");
            }
        }

        [Fact]
        public void MenusOpenAndTheBackKeyGoesBack()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                TestApp.Login(server.Uri);
                AndroidHost.OpenDrawer(true);
                // About is the row after Settings.
                AndroidHost.Tap("left_menu_text", CoreManager.Instance.PluginHost.GetUIPlugins().Count() + 1);
                TestApp.WaitFor("#aboutvalue \"Version 4.8.7427, connected to Sample farm\"");
                // The first Back returns from About to the menu with the left drawer open, and the
                // second closes the drawer.
                AndroidHost.Back();
                TestApp.WaitFor("[left drawer open]");
                AndroidHost.Back();
                Assert.DoesNotContain("[left drawer open]", app.Screen);
            }
        }
    }
}
