/*
 * Tests the survey plugin end to end: plugin detection, the summary, detail and dashboard
 * controllers against a local test server or demo mode, table upgrades, settings storage and
 * logout. Most tests edit the server's JSON description through a TestServer callback and then
 * connect the core to it. Controllers return data through events, so the helpers subscribe,
 * trigger the fetch and unsubscribe, then hand back the event's payload. Some tests leave state in
 * shared storage, so they reset settings or clear caches before asserting.
 */
using System;
using System.Linq;
using Android.App;
using Common.Helper;
using Common.Plugins;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.Survey.Core;
using VELSANIA.Plugins.Survey.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    public class SurveyTests
    {
        /// <summary>
        /// Passes TestCore.Raised the subscribe and unsubscribe delegates for OnSurveyData and a
        /// forced GetData(true) call, then returns the table payload of the event it raised.
        /// </summary>
        private static SurveyDataSet GetData(ISurveyController controller)
        {
            return TestCore.Raised<SurveyEventArgs>(h => controller.OnSurveyData += h, h => controller.OnSurveyData -= h, () => controller.GetData(true)).SurveyTableData;
        }

        /// <summary>
        /// Single throws unless exactly one row has this location, and the cast throws if that cell
        /// is not plain survey cell data, so a missing or duplicated row fails the test here.
        /// </summary>
        private static SurveyCellData Cell(SurveyDataSet data, string location, string key)
        {
            return (SurveyCellData)data.Rows.Single(r => r.LocationId == location).Cells[key];
        }

        /// <summary>
        /// Same event-wrapping pattern as GetData, but for the dashboard's key value list.
        /// </summary>
        private static System.Collections.Generic.List<KeyValueDataSet> GetDashboardData(DashboardController controller)
        {
            return TestCore.Raised<DashboardEventArgs>(h => controller.OnKeyValueData += h, h => controller.OnKeyValueData -= h, () => controller.GetData(true)).KeyValueData;
        }

        [Fact]
        public void HostCreatesSurveyPluginWithItsTablesAndAnswersItsSupportedState()
        {
            var db = TestCore.Start().ServerDb.DbAccess;
            // After start the detail cache table must be at version 6 and the dashboard cache at
            // version 1.
            Assert.Equal((6, 1), (db.GetTableVersion<SurveyDetailKeyValuesCacheTable>(), db.GetTableVersion<DashboardKeyValuesCacheTable>()));
            // Each case edits the server description and names the state the survey plugin must
            // report: an unknown API version, the third plugin entry removed, the same entry with
            // a higher version, or no change at all.
            var cases = new (Action<JObject> change, PluginSupportedState state)[]
            {
                (data => data["apiVersion"] = "2.0", PluginSupportedState.APINotSupported),
                (data => ((JArray)data["plugins"]).RemoveAt(2), PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE),
                (data => data["plugins"][2]["version"] = "3.0", PluginSupportedState.ServerIncompatibleVersion),
                (data => { }, PluginSupportedState.FullySupported)
            };
            foreach (var c in cases)
            {
                TestCore.AssertSupportedState(c.change, c.state, uri => TestCore.Connect(uri).PluginHost.GetSurveyPlugin());
            }
        }

        [Theory]
        [InlineData("2.0", false, "21.5")]
        [InlineData("1.0", true, "21.5 °C")]
        public void SummaryAndDetailFetchOneRowPerLocationWithCameraLinks(string locationKvVersion, bool showPen, string temperature)
        {
            // The first plugin's version is the input under test: per the inline data, "2.0" gives
            // a bare value while "1.0" with the pen shown gives the value with its unit.
            using (var server = new TestServer(data => data["plugins"][0]["version"] = locationKvVersion))
            {
                TestCore.Connect(server.Uri);
                var survey = new SurveyController();
                survey.Settings.ShowPen = showPen;
                // Update stores the settings so the controllers created below read ShowPen from
                // storage.
                survey.Settings.Update();

                // Summary and detail must give identical rows, visibility and cell text for the
                // same server data.
                foreach (var data in new[] { GetData(survey.Summary), GetData(survey.Detail) })
                {
                    Assert.Equal(new[] { "H1", "H2", "P1" }, data.Rows.Select(r => r.LocationId));
                    // The P1 row stays in the data either way; ShowPen only toggles whether it is
                    // visible.
                    Assert.Equal(showPen, data.Rows.Single(r => r.LocationId == "P1").Visible);
                    Assert.Equal(temperature, Cell(data, "H1", "ClimateCategory/Temperature").Text);
                    Assert.Equal("Empty", Cell(data, "H2", "LocationCategory/HouseStatus").Text);
                    // H2 has no temperature, and a missing value is shown as "---" rather than an
                    // empty string.
                    Assert.Equal("---", Cell(data, "H2", "ClimateCategory/Temperature").Text);
                    var link = (SurveyKeyValuesHyperLinkData)Cell(data, "H1", "CameraCategory/Camera").HyperLinks.Single();
                    Assert.Equal(("Entrance", "rtsp://127.0.0.1/h1-entrance"), (link.Name, link.Uri));
                }
                Assert.Equal(new[] { "H1", "H2", "P1" }, survey.Summary.SurveyLocations.Select(r => r.LocationId));
                Assert.NotEqual(DateTimeOffset.MinValue, survey.Settings.LastUpdatedSurveySummaryTimestamp);
                Assert.NotEqual(DateTimeOffset.MinValue, survey.Settings.LastUpdatedSurveyDetailTimestamp);
                // Reset clears the stored settings so later tests begin from defaults.
                survey.Settings.Reset();
            }
        }

        [Fact]
        public void DetailAndDashboardReadDecimalLimitsOnACommaDecimalDevice()
        {
            // The tenth key value gets dot-decimal limits as strings, which must still parse to
            // -10.5 and 40.5 on a device whose culture uses a comma.
            using (var server = new TestServer(data => { data["keyValues"][9]["min"] = "-10.5"; data["keyValues"][9]["max"] = "40.5"; }))
            {
                TestCore.Connect(server.Uri);
                // Both fetch commands run inside the comma-decimal culture, since parsing happens
                // when they write the caches.
                TestCore.OnACommaDecimalDevice(() =>
                {
                    new GetSurveyDetailKeyValuesCommand().Execute();
                    new GetDashboardKeyvaluesCommand(new[] { "Temperature" }).Execute();
                });

                var db = CoreManager.Instance.ServerDb.DbAccess;
                // The same key value is checked in both cache tables, through the shared
                // IKeyValues view.
                foreach (IKeyValues temperature in new IKeyValues[] { db.GetAllItems<SurveyDetailKeyValuesCacheTable>().Single(k => k.Guid == "kv-10"), db.GetAllItems<DashboardKeyValuesCacheTable>().Single(k => k.Guid == "kv-10") })
                {
                    Assert.Equal((-10.5, 40.5, true), (temperature.Min, temperature.Max, temperature.HasMinMax));
                }
            }
        }

        [Fact]
        public void LocalKeyTablesOfVersion1AreUpgraded()
        {
            var db = new BaseSQLiteDbAccess(System.IO.Path.Combine(TestCore.NewDataFolder(), "t.db"));
            // Both tables are created by hand in their old shape, with only Id and Key, so the
            // upgrade path runs instead of a fresh create.
            db.Execute("CREATE TABLE SurveyKeyInfo (Id integer PRIMARY KEY AUTOINCREMENT, Key varchar)");
            db.Execute("CREATE TABLE SurveyDetailKeyInfo (Id integer PRIMARY KEY AUTOINCREMENT, Key varchar)");

            db.InitializeOrUpgrade<SurveySummaryLocalKeyInfosTable>();
            db.InitializeOrUpgrade<SurveyDetailLocalKeyInfosTable>();

            // Both tables must end up at version 3 after the upgrade.
            Assert.Equal((3, 3), (db.GetTableVersion<SurveySummaryLocalKeyInfosTable>(), db.GetTableVersion<SurveyDetailLocalKeyInfosTable>()));
        }

        [Fact]
        public void SettingsAreStoredAndReset()
        {
            TestCore.Start();
            var survey = new SurveyController();
            survey.Settings.ShowPen = true;
            survey.Settings.LastUpdatedSurveyDetailTimestamp = new DateTimeOffset(2026, 12, 14, 6, 0, 0, TimeSpan.Zero);
            survey.Settings.Update();

            // A new controller reads its settings from storage, so matching values prove Update
            // persisted them.
            var stored = new SurveyController().Settings;
            Assert.Equal((true, survey.Settings.LastUpdatedSurveyDetailTimestamp), (stored.ShowPen, stored.LastUpdatedSurveyDetailTimestamp));

            survey.Settings.Reset();
            stored = new SurveyController().Settings;
            // After Reset, storage holds the defaults: pen hidden and the minimum timestamp.
            Assert.Equal((false, DateTimeOffset.MinValue), (stored.ShowPen, stored.LastUpdatedSurveyDetailTimestamp));
        }

        [Theory]
        [InlineData("Summary")]
        [InlineData("Detail")]
        [InlineData("Dashboard")]
        public void LocalKeysAreAddedRemovedAndReadBack(string table)
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                var survey = new SurveyController();
                var dashboard = new DashboardController();
                // The cast gives the inner conditional a common type, since the detail and
                // dashboard controllers differ in class.
                IKeyInfoController controller = table == "Summary" ? survey.Summary : table == "Detail" ? (IKeyInfoController)survey.Detail : dashboard;
                // The dashboard reads its keys back only once it holds key values.
                GetDashboardData(dashboard);
                // Each call subscribes, asks for the local keys, unsubscribes and returns their
                // ids in order.
                Func<string[]> readBack = () => TestCore.Raised<LocalKeyInfoEventArgs>(h => controller.OnLocalKeyInfo += h, h => controller.OnLocalKeyInfo -= h, controller.GetLocalKeyInfo)
                    .KeyInfos.Select(k => k.Id).ToArray();

                controller.RemoveAllLocalKeyInfo();
                controller.AddLocalKeyInfo("ClimateCategory/Temperature");
                controller.AddLocalKeyInfo("LocationCategory/DayNumber");
                // Temperature is added twice but removed once, and the read-back still has no
                // Temperature, so the duplicate leaves nothing behind; the remaining ids keep
                // their insertion order.
                controller.AddLocalKeyInfo("ClimateCategory/Temperature");
                controller.AddLocalKeyInfo("LocationCategory/HouseStatus");
                controller.RemoveLocalKeyInfo("ClimateCategory/Temperature");
                Assert.Equal(new[] { "LocationCategory/DayNumber", "LocationCategory/HouseStatus" }, readBack());

                controller.RemoveAllLocalKeyInfo();
                Assert.Empty(readBack());
            }
        }

        [Fact]
        public void DashboardRaisesTheKeyValuesWithTheirPreviousValues()
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                // Clearing the dashboard store makes the first fetch have no earlier values, so
                // every PreviousValue is null.
                DashboardDatabase.ClearAll();
                var first = GetDashboardData(new DashboardController());
                Assert.Equal(new[] { "H1", "P1" }, first.Where(k => k.KeyInfo == "ClimateCategory/Temperature").Select(k => k.LocationGuid).OrderBy(l => l));
                Assert.All(first, k => Assert.Null(k.PreviousValue));

                // A second controller filtered to the DayNumber key and location H1 fetches after
                // the first, so kv-10 now carries the value stored by the first fetch as its
                // previous value.
                var controller = new DashboardController(new[] { "DayNumber" }, "H1");
                var second = GetDashboardData(controller);
                var temperature = second.Single(k => k.Guid == "kv-10");
                Assert.Equal(("21.5", "21.5", "°C"), (temperature.PreviousValue, temperature.Value, temperature.Unit));
                Assert.Equal(new DateTime(2026, 12, 14, 6, 0, 0), temperature.PreviousTimeStamp);
                Assert.Null(second.Single(k => k.KeyInfo == "LocationCategory/DayNumber" && k.LocationGuid == "H1").PreviousValue);
                // An unknown location id gives an empty name, not null or an exception.
                Assert.Equal(("House 1", ""), (controller.GetLocationName("H1"), controller.GetLocationName("X9")));
            }
        }

        [Fact]
        public void LogoutEndsTheSessionSoTheNextServerSeesNoneOfItsData()
        {
            using (var server = new TestServer())
            using (var app = new TestApp())
            {
                TestApp.Login(server.Uri);
                GetData(new SurveyController().Detail);
                GetDashboardData(new DashboardController());
                AndroidHost.OpenDrawer(true);
                // Picks the menu row two past the plugin entries; the test then expects the login
                // screen, so this row ends the session.
                AndroidHost.PickRow(CoreManager.Instance.PluginHost.GetUIPlugins().Count() + 2, "LeftMenu_ListView");
                TestApp.WaitFor("#login_btn_login");
                // Logout must empty the detail key value cache.
                Assert.Equal(0, CoreManager.Instance.ServerDb.DbAccess.GetItemsCount<SurveyDetailKeyValuesCacheTable>());

                TestApp.Login("demo");
                // Against demo data, no dashboard entry may carry a previous value kept from the
                // earlier server.
                Assert.All(GetDashboardData(new DashboardController()), k => Assert.Null(k.PreviousValue));
            }
        }

        [Theory]
        [InlineData(HistoryMode.DaysBack)]
        [InlineData(HistoryMode.Date)]
        public void DashboardHistoryRangeIsTheLast24HoursToTheNextFullHour(HistoryMode mode)
        {
            var setting = new HistorySetting { HistoryMode = (int)mode };
            // Read before the call; if the clock passes a full hour between the two reads, the
            // call rounds up to one hour later, so both values are accepted below.
            var before = DateTimeHelper.RoundHourUp(DateTime.Now);
            DashboardController.GetHistoryRangeParams(setting, 10, out var historyMode, out var from, out var to);

            // Either input mode comes back as Date mode.
            Assert.Equal(HistoryMode.Date, historyMode);
            Assert.True(to == before || to == before.AddHours(1));
            Assert.Equal(to.AddHours(-24), from);
            // As a side effect the setting's custom range becomes today, from midnight to one
            // second before the next midnight.
            Assert.Equal((DateTime.Today, DateTime.Today.AddDays(1).AddSeconds(-1)), (setting.DateCustomFrom, setting.DateCustomTo));
        }

        [Fact]
        public void DashboardDayNumbersAndDatesFollowTheBatch()
        {
            var batch = new BatchesCacheTable { DayNo = 10, GenerationTime = DateTime.Now.AddDays(-3.7) };
            // A batch at day 10 generated 3.7 days ago must give the range 7 to 11; with no batch
            // the range is 0 to 999.
            Assert.Equal((7, 11), (DashboardController.GetMinDayNumber(batch), DashboardController.GetMaxDayNumber(batch)));
            Assert.Equal((0, 999), (DashboardController.GetMinDayNumber(null), DashboardController.GetMaxDayNumber(null)));
            // The date range runs from five years before today to tomorrow.
            Assert.Equal((DateTime.Today.AddYears(-5), DateTime.Today.AddDays(1)), (DashboardController.GetMinDate(batch), DashboardController.GetMaxDate(batch)));
        }

        [Fact]
        public void DemoModeAnswersFromTheDemoData()
        {
            // Connecting to "demo" uses the built-in demo data instead of a test server, and the
            // plugin must still report full support.
            var plugin = TestCore.Connect("demo").PluginHost.GetSurveyPlugin();
            Assert.Equal(PluginSupportedState.FullySupported, plugin.SupportedState);

            var data = GetData(new SurveyController().Detail);
            Assert.Equal("21.5", Cell(data, "H1", "ClimateCategory/Temperature").Text);
            Assert.Equal("Entrance", ((SurveyKeyValuesHyperLinkData)Cell(data, "H1", "CameraCategory/Camera").HyperLinks.Single()).Name);
            Assert.Contains(GetDashboardData(new DashboardController()), k => k.Guid == "kv-10" && k.Value == "21.5");
        }
    }
}
