/*
 * Drives the app's ManualReg screens as a user would: the left drawer's pages per location, the
 * right drawer's read-only keys, refresh and location jump, the edit screen, the dialog on a lost
 * connection, a failed refresh, and demo mode. LogIn waits for a value row, the sign that the
 * first plugin's page is shown. Page turns a screen dump, whose views appear as an id followed by
 * the quoted text, into the page title and its rows as "name=value".
 */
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
        /// <summary>Logs in; the app then shows its first plugin, ManualReg.</summary>
        private static string LogIn(TestApp app, string server)
        {
            TestApp.Login(server);
            return TestApp.WaitFor("#ManualRegMainRow_Value_Text");
        }

        /// <summary>The page's title and its rows as "name=value".</summary>
        private static string[] Page(string screen)
        {
            // A name must be followed, across whitespace only, by its value view; (.*) cannot
            // cross a line, since . does not match a newline.
            var rows = Regex.Matches(screen, "#ManualRegMainRow_Name_Text \"(.*)\"\\s+TextView #ManualRegMainRow_Value_Text \"(.*)\"");
            // The title comes first; with no title on screen, Groups[1] is empty and the first
            // entry is "".
            return new[] { Regex.Match(screen, "#ManualReg_TitleIndicator \"(.*)\"").Groups[1].Value }
                .Concat(rows.Select(m => m.Groups[1].Value + "=" + m.Groups[2].Value)).ToArray();
        }

        [Fact]
        public void LeftMenuOpensAPagePerLocationWithItsValuesAndTheLastUpdate()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                LogIn(app, server.Uri);
                AndroidHost.OpenDrawer(true);
                Assert.Equal("Manual Registrations", TestApp.Texts(app.Screen, "left_menu_text")[0]);
                AndroidHost.PickRow(0, "LeftMenu_ListView");

                var screen = TestApp.WaitFor("#ManualRegMainRow_Value_Text");
                Assert.Equal(new[] { "North farm/House 1", "House status=Production", "Day number=230", "Eggs total=10250 pcs", "Dead hens=3 pcs" }, Page(screen));
                // The last-update label is parsed in the device's culture and must lie within two
                // minutes of now.
                var updated = DateTime.Parse(TestApp.Texts(screen, "ManualReg_Lbl_LastUpdated")[0], CultureInfo.CurrentCulture);
                Assert.True(Math.Abs((DateTime.Now - updated).TotalMinutes) < 2);

                // The pager's second page is House 2, with its own rows.
                AndroidHost.PickRow(1, "ManualReg_Pager");
                Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Day number=12", "Eggs total=9875 pcs" }, Page(app.Screen));
            }
        }

        [Fact]
        public void RightMenuSelectsTheReadOnlyKeysRefreshesAndJumpsToALocation()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                LogIn(app, server.Uri);
                AndroidHost.OpenDrawer(false);
                Assert.Equal(new[] { "North farm/House 1", "North farm/House 2" }, TestApp.Texts(app.Screen, "RightMenuListRow_Txt_Location"));
                AndroidHost.Tap("RightMenuListRow_Txt_Location", 1);
                Assert.Equal("North farm/House 2", Page(app.Screen)[0]);
                AndroidHost.OpenDrawer(false);
                // The selected location is marked by the image view right after its text.
                Assert.Matches("\"North farm/House 2\"\\s+ImageView #RightMenuListRow_Img_Location", app.Screen);

                AndroidHost.Tap("right_menu_row_text", 0);
                // The first right-menu row lists the two read-only keys shown at the top of each
                // page.
                Assert.Equal(new[] { "House status", "Day number" }, TestApp.Texts(app.Screen, "setting_row_text1"));
                AndroidHost.PickRow(1);
                var keys = TestApp.Texts(TestApp.WaitFor("#label"), "label");
                // Temperature's index is looked up in the list, so the pick does not rely on the
                // order of keys.
                AndroidHost.PickRow(Array.IndexOf(keys, "Temperature"), "KeyInfo_Lv_List");
                // Temperature replaces Day number as the second read-only key; House 2 has no
                // temperature, hence "---".
                Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Temperature=---", "Eggs total=9875 pcs" }, Page(TestApp.WaitFor("\"Temperature\"")));
                AndroidHost.PickRow(0, "ManualReg_Pager");
                Assert.Contains("Temperature=21.5", Page(app.Screen));

                // The server's value changes; the second right-menu row refreshes, and the page
                // must show the new value.
                server.Change(data => data["keyValues"][0]["value"] = "10300");
                AndroidHost.OpenDrawer(false);
                AndroidHost.Tap("right_menu_row_text", 1);
                Assert.Contains("Eggs total=10300 pcs", Page(TestApp.WaitFor("10300")));

                // Sets the second read-only key back to Day number, the page the other tests
                // expect.
                new ManualRegKeyValueEditorController { CurrentKeyValue = KeyValueSelection.KeyValue2 }.AddLocalKeyInfo("LocationCategory/DayNumber");
            }
        }

        [Fact]
        public void AValueRowOpensItsEditScreenAndTheReadOnlyAndHeaderRowsDoNot()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                LogIn(app, server.Uri);
                // Rows 0 to 2 are the title, read-only and header rows, and none of them opens the
                // edit list.
                foreach (var row in new[] { 0, 1, 2 })
                {
                    AndroidHost.PickRow(row, "ManualRegMain_List");
                    Assert.DoesNotContain("#ManualRegEdit_List", app.Screen);
                }

                // Row 4 is Dead hens, a value row, so its edit screen opens with the current value
                // without the unit.
                AndroidHost.PickRow(4, "ManualRegMain_List");
                var screen = app.Screen;
                Assert.Equal(new[] { "Dead hens" }, TestApp.Texts(screen, "ManualRegEdit_TextView_Title"));
                Assert.Equal(new[] { "3" }, TestApp.Texts(screen, "ManualRegEdit_EditText_ItemValue"));

                AndroidHost.Back();
                // Going back without a change leaves the value as it was.
                Assert.Contains("Dead hens=3 pcs", Page(TestApp.WaitFor("#ManualRegMainRow_Value_Text")));
            }
        }

        [Fact]
        public void ConnectionLossShowsTheLogoutDialogOverThePagesThenTheLogin()
        {
            // Not in a using, because the test disposes the server itself partway through.
            var server = new TestServer();
            using (var app = new TestApp())
            {
                CoreManager.Instance.AppSettings.PingRateInterval = 500;
                CoreManager.Instance.AppSettings.Update();
                LogIn(app, server.Uri);
                server.Dispose();

                // The pages stay behind the dialog with their last values.
                Assert.Contains("Eggs total=10250 pcs", Page(TestApp.WaitFor("The connection to the server was lost.")));
                AndroidHost.Tap("android:button1");
                // Confirming the dialog leaves the pages for the login page.
                Assert.DoesNotContain("#ManualReg_Pager", TestApp.WaitFor("#login_btn_login"));
                CoreManager.Instance.AppSettings.Reset(nameof(CoreManager.Instance.AppSettings.PingRateInterval));
            }
        }

        [Fact]
        public void AFailedRefreshTellsSoAndKeepsTheValuesShown()
        {
            var server = new TestServer();
            using (var app = new TestApp())
            {
                LogIn(app, server.Uri);
                server.Dispose();
                AndroidHost.OpenDrawer(false);
                AndroidHost.Tap("right_menu_row_text", 1);

                // The error dialog appears, and the values fetched before the server went away are
                // still shown.
                var screen = TestApp.WaitFor("Unable to Manual Registrations Data at this moment");
                Assert.Contains("Dialog \"Error\"", screen);
                Assert.Contains("Eggs total=10250 pcs", Page(screen));
                // Dismisses the error so that the app closes without an open dialog.
                AndroidHost.Tap("android:button1");
            }
        }

        [Fact]
        public void DemoModeShowsTheDemoData()
        {
            using (var app = new TestApp())
            {
                // "demo" logs in without a server; the second page must show the same rows as
                // House 2 on the test server.
                LogIn(app, "demo");
                AndroidHost.PickRow(1, "ManualReg_Pager");
                Assert.Equal(new[] { "North farm/House 2", "House status=Empty", "Day number=12", "Eggs total=9875 pcs" }, Page(app.Screen));
            }
        }
    }
}
