using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using VELSANIA.Core;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>The ManualReg screens in the app, as a user goes through them.</summary>
    public class ManualRegScreenTests
    {
        /// <summary>Starts the app and logs in through the login screen; the app then shows its first plugin, ManualReg.</summary>
        private static string LogIn(string server)
        {
            TestApp.Start();
            AndroidHost.TypeText("login_txt_server", server);
            AndroidHost.TypeText("login_txt_username", "farmer");
            AndroidHost.TypeText("login_txt_password", "farm123");
            AndroidHost.Tap("login_btn_login");
            return WaitFor("#ManualRegMainRow_Value_Text");
        }

        private static void LogOut()
        {
            AndroidHost.OpenDrawer(true);
            AndroidHost.PickRow(3, "LeftMenu_ListView");
            WaitFor("#login_btn_login");
        }

        private static string WaitFor(string text)
        {
            var end = DateTime.Now.AddSeconds(10);
            string screen;
            while (!(screen = AndroidHost.DumpScreen()).Contains(text))
            {
                Assert.True(DateTime.Now < end, text + " is not shown:\n" + screen);
                AndroidHost.Wait(50);
            }
            return screen;
        }

        /// <summary>The page's title and its rows as "name=value".</summary>
        private static string[] Page(string screen)
        {
            var rows = Regex.Matches(screen, "#ManualRegMainRow_Name_Text \"(.*)\"\\s+TextView #ManualRegMainRow_Value_Text \"(.*)\"");
            return new[] { Regex.Match(screen, "#ManualReg_TitleIndicator \"(.*)\"").Groups[1].Value }
                .Concat(rows.Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value)).ToArray();
        }

        private static string[] Texts(string screen, string id)
        {
            return Regex.Matches(screen, "#" + id + " \"(.*)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void LeftMenuOpensAPagePerLocationWithItsValuesAndTheLastUpdate()
        {
            using (var server = new TestServer())
            {
                LogIn(server.Uri);
                AndroidHost.OpenDrawer(true);
                Assert.Equal("Manual Registrations", Texts(AndroidHost.DumpScreen(), "left_menu_text")[0]);
                AndroidHost.PickRow(0, "LeftMenu_ListView");

                var screen = WaitFor("#ManualRegMainRow_Value_Text");
                Assert.Equal(new[] { "North farm/House 1", "House status=Production", "Day number=230", "Eggs total=10250 pcs", "Dead hens=3 pcs" }, Page(screen));
                var updated = DateTime.Parse(Texts(screen, "ManualReg_Lbl_LastUpdated")[0], CultureInfo.CurrentCulture);
                Assert.True(Math.Abs((DateTime.Now - updated).TotalMinutes) < 2);

                AndroidHost.PickRow(1, "ManualReg_Pager");
                Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Day number=12", "Eggs total=9875 pcs" }, Page(AndroidHost.DumpScreen()));
                LogOut();
            }
        }

        [Fact]
        public void RightMenuSelectsTheReadOnlyKeysRefreshesAndJumpsToALocation()
        {
            using (var server = new TestServer())
            {
                LogIn(server.Uri);
                AndroidHost.OpenDrawer(false);
                Assert.Equal(new[] { "North farm/House 1", "North farm/House 2" }, Texts(AndroidHost.DumpScreen(), "RightMenuListRow_Txt_Location"));
                AndroidHost.Tap("RightMenuListRow_Txt_Location", 1);
                Assert.Equal("North farm/House 2", Page(AndroidHost.DumpScreen())[0]);
                AndroidHost.OpenDrawer(false);
                Assert.Matches("\"North farm/House 2\"\\s+ImageView #RightMenuListRow_Img_Location", AndroidHost.DumpScreen());

                AndroidHost.OpenDrawer(false);
                AndroidHost.Tap("right_menu_row_text", 0);
                Assert.Equal(new[] { "House status", "Day number" }, Texts(AndroidHost.DumpScreen(), "setting_row_text1"));
                AndroidHost.PickRow(1);
                var keys = Texts(WaitFor("#label"), "label");
                AndroidHost.PickRow(Array.IndexOf(keys, "Temperature"), "KeyInfo_Lv_List");
                Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Temperature=---", "Eggs total=9875 pcs" }, Page(WaitFor("\"Temperature\"")));
                AndroidHost.PickRow(0, "ManualReg_Pager");
                Assert.Contains("Temperature=21.5", Page(AndroidHost.DumpScreen()));

                server.Change(data => data["keyValues"][0]["value"] = "10300");
                AndroidHost.OpenDrawer(false);
                AndroidHost.Tap("right_menu_row_text", 1);
                Assert.Contains("Eggs total=10300 pcs", Page(WaitFor("10300")));

                new ManualRegKeyValueEditorController { CurrentKeyValue = KeyValueSelection.KeyValue2 }.AddLocalKeyInfo("LocationCategory/DayNumber");
                LogOut();
            }
        }

        [Fact]
        public void AValueRowOpensItsEditScreenAndTheReadOnlyAndHeaderRowsDoNot()
        {
            using (var server = new TestServer())
            {
                LogIn(server.Uri);
                foreach (var row in new[] { 0, 1, 2 })
                {
                    AndroidHost.PickRow(row, "ManualRegMain_List");
                    Assert.DoesNotContain("#ManualRegEdit_List", AndroidHost.DumpScreen());
                }

                AndroidHost.PickRow(4, "ManualRegMain_List");
                var screen = AndroidHost.DumpScreen();
                Assert.Equal(new[] { "Dead hens" }, Texts(screen, "ManualRegEdit_TextView_Title"));
                Assert.Equal(new[] { "3" }, Texts(screen, "ManualRegEdit_EditText_ItemValue"));

                AndroidHost.Back();
                Assert.Contains("Dead hens=3 pcs", Page(WaitFor("#ManualRegMainRow_Value_Text")));
                LogOut();
            }
        }

        [Fact]
        public void LostConnectionShowsTheLogoutDialogOverTheScreenAndLeadsToTheLogin()
        {
            var settings = TestCore.Start().AppSettings;
            settings.PingRateInterval = 500;
            settings.Update();
            var server = new TestServer();
            LogIn(server.Uri);
            server.Dispose();

            var screen = WaitFor("The connection to the server was lost");
            Assert.Contains("Eggs total=10250 pcs", Page(screen));
            AndroidHost.Tap("android:button1");
            Assert.DoesNotContain("#ManualReg_Pager", WaitFor("#login_btn_login"));
            CoreManager.Instance.AppSettings.Reset(nameof(settings.PingRateInterval));
        }

        [Fact]
        public void AFailedRefreshTellsSoAndKeepsTheValuesShown()
        {
            var server = new TestServer();
            LogIn(server.Uri);
            server.Dispose();
            AndroidHost.OpenDrawer(false);
            AndroidHost.Tap("right_menu_row_text", 1);

            var screen = WaitFor("Unable to Manual Registrations Data at this moment");
            Assert.Contains("Dialog \"Error\"", screen);
            Assert.Contains("Eggs total=10250 pcs", Page(screen));
            AndroidHost.Tap("android:button1");
            LogOut();
        }

        [Fact]
        public void DemoModeShowsTheDemoData()
        {
            LogIn("demo");
            AndroidHost.PickRow(1, "ManualReg_Pager");
            Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Day number=12", "Eggs total=9875 pcs" }, Page(AndroidHost.DumpScreen()));
            LogOut();
        }
    }
}
