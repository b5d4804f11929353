/*
 * Tests the Layer plugin's core: the host creates it with its tables at version 2 and answers its
 * supported state from the server's plugin list. It also checks the main controller's key infos,
 * the detail controller's rows and cell texts, the key-values command, the data poll, the plugin
 * settings and the demo mode. GetData passes TestCore.Raised the subscribe and unsubscribe actions
 * and the GetData(true) call, and returns the LayerEventArgs raised. Cell reads the text of one
 * cell by location id and key.
 */
using System;
using System.Linq;
using System.Threading;
using Common.Plugins;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Controller.LayerDetail;
using VELSANIA.Plugins.Layer.Core.Controller.LayerMain;
using VELSANIA.Plugins.Layer.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    public class LayerTests
    {
        private static LayerEventArgs GetData(LayerDetailController controller)
        {
            return TestCore.Raised<LayerEventArgs>(h => controller.OnLayerData += h, h => controller.OnLayerData -= h, () => controller.GetData(true));
        }

        private static string Cell(LayerDataSet data, string location, string key)
        {
            // Single throws if the location is missing or appears twice, so a duplicated row fails
            // the test.
            var row = data.Rows.Single(r => r.LocationId == location);
            return ((LayerCellData)row.Cells[key]).Text;
        }

        [Fact]
        public void HostCreatesLayerPluginWithItsTablesAndAnswersItsSupportedState()
        {
            TestCore.Start();
            Assert.Equal(2, CoreManager.Instance.ServerDb.DbAccess.GetTableVersion<LayerUpdateTimestampTable>());
            // Each case changes one part of the server's data: the API version, the features of
            // the first plugin, the version of the second plugin, or nothing. It pairs the change
            // with the supported state the plugin must then report.
            var cases = new (Action<JObject> change, PluginSupportedState state)[]
            {
                (data => data["apiVersion"] = "2.0", PluginSupportedState.APINotSupported),
                (data => data["plugins"][0]["features"] = new JArray(), PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE),
                (data => data["plugins"][1]["version"] = "3.0", PluginSupportedState.ServerIncompatibleVersion),
                (data => { }, PluginSupportedState.FullySupported)
            };
            foreach (var c in cases)
            {
                TestCore.AssertSupportedState(c.change, c.state, uri => TestCore.Connect(uri).PluginHost.GetLayerPlugin());
            }
        }

        [Fact]
        public void MainControllerRaisesTheLayerKeyInfos()
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                var controller = new LayerMainController();
                KeyInfoEventArgs result = null;
                var done = new ManualResetEventSlim();
                // Assigned with = rather than +=, so this delegate replaces any other handler.
                controller.OnLayerKeyInfoData = (s, e) => { result = e; done.Set(); };

                controller.GetAllKeyInfo(KeyInfoLevel.Basic);

                Assert.True(done.Wait(10000));
                // Both lists are sorted, so the order the controller gives does not matter.
                Assert.Equal(new[] { "Eggs total", "Dead hens" }.OrderBy(n => n), result.KeyInfoData.AllKeyInfos.Select(k => k.DisplayName).OrderBy(n => n));
            }
        }

        [Theory]
        [InlineData("2.0", "10250")]
        [InlineData("1.0", "10250 pcs")]
        public void DetailControllerFetchesOneRowPerLocationWithPensHidden(string locationKvVersion, string eggsText)
        {
            // Sets the version of the server's first plugin; the theory expects the eggs text
            // without its unit at 2.0 and with " pcs" at 1.0.
            using (var server = new TestServer(data => data["plugins"][0]["version"] = locationKvVersion))
            {
                TestCore.Connect(server.Uri);
                // A cached value without a key info shows under none of the key infos.
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(new[] { new LayerKeyValuesCacheTable { LocationGuid = "H2", Value = "7" } }, true);
                var controller = new LayerDetailController("Production");
                // With ShowPen off, the pen location P1 stays in Rows but is not visible.
                controller.Settings.ShowPen = false;
                controller.Settings.Update();

                var data = GetData(controller).LayerTableData;

                Assert.Equal(new[] { "H1", "H2" }, data.VisibleRows.Select(r => r.LocationId).OrderBy(l => l));
                Assert.False(data.Rows.Single(r => r.LocationId == "P1").Visible);
                Assert.Equal(eggsText, Cell(data, "H1", "LayerProdCategory/EggsTotal"));
                // "---" is the text of a cell with no cached value under that key.
                Assert.Equal("---", Cell(data, "H2", "LayerProdCategory/EggWeight"));
                // A fetch sets the controller's last-updated time, so it is no longer the minimum
                // value.
                Assert.NotEqual(DateTimeOffset.MinValue, controller.GetLastUpdatedTimestamp());
            }
        }

        [Fact]
        public void KeyValuesCommandSkipsAnUnknownKeyAndReadsDecimalLimitsOnACommaDecimalDevice()
        {
            // The limits are strings with a dot as decimal separator.
            using (var server = new TestServer(data => { data["keyValues"][2]["min"] = "0.5"; data["keyValues"][2]["max"] = "99.5"; }))
            {
                TestCore.Connect(server.Uri);
                // The unknown key comes first; the command must still succeed and store the known
                // one.
                var command = new GetKeyvaluesCommand(new[] { "LayerProdCategory/Removed", "LayerProdCategory/EggWeight" });
                // Runs under a culture with a comma decimal separator, where the dotted limits
                // must still read as 0.5 and 99.5.
                TestCore.OnACommaDecimalDevice(() => command.Execute());

                Assert.True(command.Result.IsSuccess);
                var eggWeight = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LayerKeyValuesCacheTable>().Single(k => k.Guid == "kv-3");
                Assert.Equal((0.5, 99.5, true), (eggWeight.Min, eggWeight.Max, eggWeight.HasMinMax));
            }
        }

        [Fact]
        public void PollStartsOnTheStateChangeRepeatsAndStops()
        {
            using (var server = new TestServer())
            {
                var core = TestCore.Start();
                core.AppSettings.RefreshRateInterval = 300;
                core.AppSettings.Update();
                var controller = new LayerDetailController("Production");
                var count = 0;
                controller.OnLayerData += (s, e) => Interlocked.Increment(ref count);
                // The poll is started before the connection, so it must begin on the state change
                // to connected.
                controller.StartDataPoll();
                TestCore.Connect(server.Uri);
                var end = DateTime.Now.AddSeconds(10);
                // Waits up to 10 s for at least two results, which shows that the poll repeats.
                while (Volatile.Read(ref count) < 2 && DateTime.Now < end)
                {
                    Thread.Sleep(50);
                }
                Assert.True(count >= 2);

                controller.StopDataPoll();
                // 500 ms lets a fetch already under way finish; the next 800 ms, longer than the
                // 300 ms interval, would bring more results if polling went on.
                Thread.Sleep(500);
                var stopped = count;
                Thread.Sleep(800);
                Assert.Equal(stopped, count);
                // Reset without a name puts all the app settings back, the refresh interval
                // included.
                core.AppSettings.Reset();
            }
        }

        [Fact]
        public void SettingsAreStoredChangedAndReset()
        {
            TestCore.Start();
            var settings = LayerSetting.Instance;
            settings.Initialize();
            settings.ShowPen = true;
            settings.ShowAdvancedKeyInfo = false;
            settings.Update();
            // The setting is stored in the app database as the text "true".
            Assert.Equal("true", CoreManager.Instance.AppDb.DbAccess.GetAllItems<LayerSettingsTable>().Single(r => r.KeyField == "ShowPen").Value);

            settings.Reset();
            // Reset gives the defaults ShowPen false and ShowAdvancedKeyInfo true, and stores them
            // too.
            Assert.Equal((false, true), (settings.ShowPen, settings.ShowAdvancedKeyInfo));
            Assert.Equal("false", CoreManager.Instance.AppDb.DbAccess.GetAllItems<LayerSettingsTable>().Single(r => r.KeyField == "ShowPen").Value);
        }

        [Fact]
        public void DemoModeAnswersFromTheDemoData()
        {
            // "demo" in place of a server URI makes the core answer from its demo data.
            TestCore.Connect("demo");
            var controller = new LayerDetailController("Production");
            var data = GetData(controller).LayerTableData;
            Assert.Equal("10250", Cell(data, "H1", "LayerProdCategory/EggsTotal"));
        }
    }
}
