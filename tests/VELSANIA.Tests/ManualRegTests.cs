/*
 * Exercises the manual-registration plugin: the supported state the host reports for edited server
 * manifests, the detail controller's per-location rows, cells and read-only values, the key-value
 * editor that fills the two read-only slots, and how the key-values command reads decimal limits
 * under a comma-decimal culture. The controllers answer through events. The helpers turn each
 * event result into plain "name=value" string arrays so the assertions compare simple arrays. The
 * detail test resets the settings it changes before the server is disposed.
 */
using System;
using System.Linq;
using System.Threading;
using Common.Plugins;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.ManualReg.Core;
using VELSANIA.Plugins.ManualReg.Core.Controller;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegDetail;
using VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegKeyValue;
using VELSANIA.Plugins.ManualReg.Core.Model;
using Xunit;

namespace VELSANIA.Tests
{
    public class ManualRegTests
    {
        /// <summary>
        /// Subscribes to OnManualRegData, calls GetData(true) and returns the raised event args.
        /// Both the subscribe and unsubscribe actions are passed, so repeated calls on one
        /// controller can detach the handler they added.
        /// </summary>
        private static ManualRegEventArgs GetData(ManualRegDetailController controller)
        {
            return TestCore.Raised<ManualRegEventArgs>(h => controller.OnManualRegData += h, h => controller.OnManualRegData -= h, () => controller.GetData(true));
        }

        private static string[] Cells(ManualRegDataSet data, string location)
        {
            // Single throws if the location is missing or appears in more than one row, so every
            // call also checks that each location has exactly one row.
            var row = data.Rows.Single(r => r.LocationId == location);
            // Cells are ordered by their Index rather than by dictionary order, so expected arrays
            // list them in slot order; each cell prints as key name, '=', text, e.g.
            // "EggsTotal=10250".
            return row.Cells.Values.Cast<ManualRegCellData>().OrderBy(c => c.Index).Select(c => c.KeyInfoName + "=" + c.Text).ToArray();
        }

        private static string[] ReadOnly(ManualRegEventArgs args, string location)
        {
            // Keeps the server's order of read-only entries for one location; an entry with no
            // name yields a string that starts with '=', as the editor test expects after a slot
            // is cleared.
            return args.ReadOnlyData.Where(r => r.LocationGuid == location).Select(r => r.Name + "=" + r.Value).ToArray();
        }

        [Fact]
        public void HostCreatesManualRegPluginAndAnswersItsSupportedState()
        {
            // After start-up the timestamp table must report schema version 2.
            TestCore.Start();
            Assert.Equal(2, CoreManager.Instance.ServerDb.DbAccess.GetTableVersion<ManualRegUpdateTimestampTable>());
            // Each case edits the manifest before connecting and names the expected state: API
            // version 2.0 is refused, removing the first plugin entry makes the plugin
            // unavailable, and plugin versions 3.0 and 1.0 are both incompatible, so only the
            // unedited manifest is fully supported.
            var cases = new (Action<JObject> change, PluginSupportedState state)[]
            {
                (data => data["apiVersion"] = "2.0", PluginSupportedState.APINotSupported),
                (data => data["plugins"][0].Remove(), PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE),
                (data => data["plugins"][0]["version"] = "3.0", PluginSupportedState.ServerIncompatibleVersion),
                (data => data["plugins"][0]["version"] = "1.0", PluginSupportedState.ServerIncompatibleVersion),
                (data => { }, PluginSupportedState.FullySupported)
            };
            foreach (var c in cases)
            {
                // The connection is made inside the lambda so each case gets a plugin created from
                // its own edited manifest.
                TestCore.AssertSupportedState(c.change, c.state, uri => TestCore.Connect(uri).PluginHost.GetManualRegPlugin());
            }
        }

        /// <summary>
        /// With ShowPen off only houses H1 and H2 are visible; with it on, pen P1 is added. Rows
        /// holds all three locations either way, as the Cells check on P1 shows.
        /// </summary>
        [Theory]
        [InlineData(false, new[] { "H1", "H2" })]
        [InlineData(true, new[] { "H1", "H2", "P1" })]
        public void DetailControllerFetchesOneRowPerLocationWithItsRegistrationsAndReadOnlyValues(bool showPen, string[] visible)
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                var controller = new ManualRegDetailController();
                controller.Settings.ShowPen = showPen;
                // Update stores the changed setting, and it must come before GetData so the fetch
                // sees it.
                controller.Settings.Update();

                var args = GetData(controller);
                var data = args.ManualRegTableData;

                Assert.True(args.IsSuccess);
                // VisibleRow walks only the visible rows, which is where ShowPen takes effect.
                Assert.Equal(visible, Enumerable.Range(0, data.VisibleRowCount).Select(i => data.VisibleRow(i).LocationId));
                Assert.Equal(new[] { "EggsTotal=10250", "LayerGroupDeadFemale=3" }, Cells(data, "H1"));
                Assert.Equal(new[] { "EggsTotal=9875" }, Cells(data, "H2"));
                Assert.Equal(new[] { "LayerGroupDeadFemale=1" }, Cells(data, "P1"));
                Assert.Equal(new[] { "House status=Production", "Day number=230" }, ReadOnly(args, "H1"));
                // A location with no server values still gets both read-only names, each shown as
                // "---".
                Assert.Equal(new[] { "House status=---", "Day number=---" }, ReadOnly(args, "P1"));
                // The fetch must have recorded a last-update time, so the timestamp differs from
                // DateTimeOffset.MinValue.
                Assert.NotEqual(DateTimeOffset.MinValue, controller.GetLastUpdatedTimestamp());
                var row = (ManualRegRowData)data.Rows.First();
                row.Origin = "Server";
                // Clone must carry the Origin value into the copy.
                Assert.Equal("Server", ((ManualRegRowData)row.Clone()).Origin);
                // Reset restores the stored default so the other inline case starts from the same
                // settings.
                controller.Settings.Reset();
            }
        }

        [Fact]
        public void KeyValueEditorChoosesTheKeysOfTheReadOnlySlots()
        {
            using (var server = new TestServer())
            {
                TestCore.Connect(server.Uri);
                // Slot 2 is current, so among the key infos reported for it only "Day number" is
                // selected.
                var editor = new ManualRegKeyValueEditorController { CurrentKeyValue = KeyValueSelection.KeyValue2 };
                KeyInfoEventArgs keyInfos = null;
                // GetAllKeyInfo answers through OnKeyInfo; the event and a ten-second wait keep
                // the test from reading keyInfos before the handler sets it.
                var done = new ManualResetEventSlim();
                editor.OnKeyInfo += (s, e) => { keyInfos = e; done.Set(); };
                editor.GetAllKeyInfo(KeyInfoLevel.Auto, new[] { "None", "Actual" });
                Assert.True(done.Wait(10000));
                Assert.Equal(new[] { "Day number" }, keyInfos.KeyInfoData.AllKeyInfos.Where(k => k.IsSelected).Select(k => k.DisplayName));

                // Adding while slot 2 is current puts Temperature in that slot in place of Day
                // number, leaving House status in slot 1; a new fetch then shows 21.5 for H1.
                editor.AddLocalKeyInfo("ClimateCategory/Temperature");
                Assert.Equal(new[] { "House status", "Temperature" }, editor.GetKeyInfoNames());
                var controller = new ManualRegDetailController();
                Assert.Equal(new[] { "House status=Production", "Temperature=21.5" }, ReadOnly(GetData(controller), "H1"));

                editor.RemoveLocalKeyInfo("ClimateCategory/Temperature");
                // Removing a key leaves its slot empty (null) instead of shifting the other slot;
                // the fetch still succeeds and reports the empty slot as a nameless "---" entry.
                Assert.Equal(new[] { "House status", null }, editor.GetKeyInfoNames());
                var args = GetData(controller);
                Assert.True(args.IsSuccess);
                Assert.Equal(new[] { "House status=Production", "=---" }, ReadOnly(args, "H1"));

                editor.RemoveAllLocalKeyInfo();
                // With every local key removed, no slot names remain, and a fetch without
                // read-only keys still succeeds.
                Assert.Empty(editor.GetKeyInfoNames());
                Assert.True(GetData(controller).IsSuccess);
                // Adding while slot 2 is current gives {null, Day number}: slot 1 stays open until
                // a key is added with KeyValue1 selected, so slots fill by selection, not by the
                // order of adds.
                editor.CurrentKeyValue = KeyValueSelection.KeyValue2;
                editor.AddLocalKeyInfo("LocationCategory/DayNumber");
                Assert.Equal(new[] { null, "Day number" }, editor.GetKeyInfoNames());
                editor.CurrentKeyValue = KeyValueSelection.KeyValue1;
                editor.AddLocalKeyInfo("LocationCategory/HouseStatus");
                Assert.Equal(new[] { "House status", "Day number" }, editor.GetKeyInfoNames());
            }
        }

        [Fact]
        public void KeyValuesCommandReadsDecimalLimitsOnACommaDecimalDevice()
        {
            // The third key value gets limits written with '.' in the server JSON, which the
            // command must read correctly whatever the device's decimal separator.
            using (var server = new TestServer(data => { data["keyValues"][2]["min"] = "0.5"; data["keyValues"][2]["max"] = "99.5"; }))
            {
                TestCore.Connect(server.Uri);
                // Only Execute runs under the comma-decimal culture; connecting and reading the
                // cache happen in the default culture.
                TestCore.OnACommaDecimalDevice(() => new GetKeyvaluesCommand(new[] { "LayerProdCategory/EggWeight" }, false).Execute());

                // The command writes its results to the key-values cache table, so the limits are
                // read back from there by the key value's guid.
                var eggWeight = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ManualRegKeyValuesCacheTable>().Single(k => k.Guid == "kv-3");
                // Both limits must parse exactly, and HasMinMax must be set.
                Assert.Equal((0.5, 99.5, true), (eggWeight.Min, eggWeight.Max, eggWeight.HasMinMax));
            }
        }
    }
}
