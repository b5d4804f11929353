/*
 * Tests the core without the UI: the SQLite access layer (a table created and then upgraded by its
 * version scripts, deletes driven by several where conditions), the plugin host's register and
 * which UI plugins a guest sees, and the request and respond threads of an IRequestRespond owner
 * that run and cancel commands. Requester declares no members, so the BeginInvoke and Cancel calls
 * it makes come from the interface's default or extension members. Each database test opens a file
 * in a new data folder, so it starts with no tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Common.Data;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.ServiceAccess.UI;
using Xunit;

namespace VELSANIA.Tests
{
    public class CoreTests
    {
        [Fact]
        public void TableIsCreatedThenUpgradedByItsScripts()
        {
            var db = new BaseSQLiteDbAccess(System.IO.Path.Combine(TestCore.NewDataFolder(), "t.db"));
            // Version 1 stored the time as text; version 2 as ticks, moved by the table's scripts.
            db.Execute("CREATE TABLE LayerUpdateTimestampTable (Id integer PRIMARY KEY AUTOINCREMENT, DisplayGroup varchar, LastUpdatedTimeStamp varchar)");
            db.Execute("INSERT INTO LayerUpdateTimestampTable (DisplayGroup, LastUpdatedTimeStamp) VALUES ('Production', '2026-12-14 06:00:01')");

            // The table has no recorded version, so the upgrade runs its scripts up to version 2
            // and converts the stored text to ticks.
            db.InitializeOrUpgrade<LayerUpdateTimestampTable>();

            var row = Assert.Single(db.GetAllItems<LayerUpdateTimestampTable>());
            // The text time is read as local time and stored as UTC ticks, so the expected ticks
            // come from the same local time turned to UTC.
            Assert.Equal(("Production", new DateTime(2026, 12, 14, 6, 0, 1, DateTimeKind.Local).ToUniversalTime().Ticks), (row.DisplayGroup, row.LastUpdatedTimeStamp.UtcTicks));
            Assert.Equal(2, db.GetTableVersion<LayerUpdateTimestampTable>());

            // At version 2 a second call runs no script; the single row shows nothing is added or
            // duplicated.
            db.InitializeOrUpgrade<LayerUpdateTimestampTable>();
            Assert.Single(db.GetAllItems<LayerUpdateTimestampTable>());
        }

        [Fact]
        public void WhereConditionsDeleteOnlyMatchingRows()
        {
            var db = new BaseSQLiteDbAccess(System.IO.Path.Combine(TestCore.NewDataFolder(), "t.db"));
            db.InitializeOrUpgrade<LayerKeyValuesCacheTable>();
            db.SaveItems(new[]
            {
                new LayerKeyValuesCacheTable { LocationGuid = "H1", KeyInfo = "Eggs" },
                new LayerKeyValuesCacheTable { LocationGuid = "H2", KeyInfo = "Eggs" },
                new LayerKeyValuesCacheTable { LocationGuid = "H2", KeyInfo = "Weight" }
            }, true);

            // Each WhereCondition is one delete, and the AddWhere calls inside one are all
            // required: the first removes the H1 row, the second only the H2 row whose KeyInfo is
            // Weight.
            db.MultipleDelete<LayerKeyValuesCacheTable>(new List<WhereCondition>
            {
                new WhereCondition().AddWhere("LocationGuid", WhereCondition.TypeExpression.Equal, "H1"),
                new WhereCondition().AddWhere("LocationGuid", WhereCondition.TypeExpression.Equal, "H2").AddWhere("KeyInfo", WhereCondition.TypeExpression.Equal, "Weight")
            });
            // An empty list deletes nothing, as the H2 Eggs row still there shows.
            db.MultipleDelete<LayerKeyValuesCacheTable>(new List<WhereCondition>());

            Assert.Equal(new[] { "H2 Eggs" }, db.GetAllItems<LayerKeyValuesCacheTable>().ConvertAll(r => r.LocationGuid + " " + r.KeyInfo));
        }

        [Fact]
        public void PluginHostKeepsThePluginsUnderTheirNamesAndTheServerDecidesWhichAreShown()
        {
            using (var server = new TestServer())
            {
                var host = TestCore.Connect(server.Uri, "guest", "guest").PluginHost;
                Assert.Equal("Menu", host.Plugins[ServiceAccessUIPlugin.NAME].Category);
                // Logged in as a guest, the ServiceAccess plugin is registered but marked
                // unsupported for that user.
                Assert.Equal(PluginSupportedState.UnSupported_GuestUser, host.Plugins[ServiceAccessUIPlugin.NAME].SupportedState);
                // Of the UI plugins, the guest is given only ManualReg.
                Assert.Equal(new[] { "ManualReg" }, host.GetUIPlugins().Select(p => p.Name));
                Assert.True(host.IsSupportedPlugin("LayerCore"));
                // IsSupportedPlugin answers null, not false, for a name the host does not hold.
                Assert.Null(host.IsSupportedPlugin("Other"));
            }
        }

        /// <summary>A command whose request is never answered, so that only a cancel ends it; no server of the project holds a request.</summary>
        public class UnansweredCommand : APICommand
        {
            protected override object APICall()
            {
                var request = new WaHttpRequest("http://localhost", "never");
                request.Completed += HandleOnCompleted;
                return request;
            }
        }

        public class Requester : IRequestRespond
        {
        }

        [Fact]
        public void CommandRunsOnRequestThreadAndResultIsRaisedOnRespondThread()
        {
            using var server = new TestServer();
            TestCore.Connect(server.Uri);
            // The cache is cleared and given the value "old", so the later "10250" proves the
            // command wrote the server's value.
            var db = CoreManager.Instance.ServerDb.DbAccess;
            db.ClearTable<LayerKeyValuesCacheTable>();
            db.SaveItems(new[] { new LayerKeyValuesCacheTable { LocationGuid = "H1", KeyInfo = "LayerProdCategory/EggsTotal", Value = "old" } }, true);
            var owner = new Requester();
            var param = new BackgroundThreadRequestParam();
            var command = new GetKeyvaluesCommand(new[] { "LayerProdCategory/EggsTotal" });
            param.AddCommand(RefreshType.Automatically, "GetKeyvalues", command);
            string requestThread = null, respondThread = null;
            var done = new ManualResetEventSlim();

            // The first delegate is the work, run on the thread named "Request"; the second is
            // what a cancel calls on the same parameter.
            owner.BeginInvokeOnRequestThread(p =>
            {
                requestThread = Thread.CurrentThread.Name;
                foreach (var c in p.Commands)
                {
                    // Execute runs each command to its end on the request thread before the reply
                    // is queued.
                    c.Value.Execute();
                }
                // The reply is queued from the request thread, so the respond thread must pick it
                // up after the work.
                owner.BeginInvokeOnRespondThread(() => { respondThread = Thread.CurrentThread.Name; done.Set(); });
            }, p => p.CancelCommands(), param);

            Assert.True(done.Wait(5000));
            Assert.Equal(("Request", "Respond"), (requestThread, respondThread));
            Assert.Equal("10250", db.GetAllItems<LayerKeyValuesCacheTable>().Single(r => r.LocationGuid == "H1" && r.KeyInfo == "LayerProdCategory/EggsTotal").Value);
            // The parameter's state is Succeeded once its command succeeded.
            Assert.Equal(ResultState.Succeeded, param.GetState());
        }

        [Fact]
        public void CancelStopsRunningCommandAndDropsQueuedWork()
        {
            var owner = new Requester();
            var param = new BackgroundThreadRequestParam();
            var command = new UnansweredCommand();
            param.AddCommand(RefreshType.Automatically, "Unanswered", command);
            var started = new ManualResetEventSlim();
            var finished = new ManualResetEventSlim();
            var queuedRan = false;
            var queuedCancelled = false;
            // The work blocks inside Execute of the unanswered command; started tells the test
            // that it got there.
            owner.BeginInvokeOnRequestThread(p => { started.Set(); command.Execute(); finished.Set(); }, p => p.CancelCommands(), param);
            // The second item is queued behind the blocked one; its cancel delegate only records
            // that it ran.
            owner.BeginInvokeOnRequestThread<object>(p => queuedRan = true, p => queuedCancelled = true, null);
            Assert.True(started.Wait(5000));

            // Cancelling must end the running command through its cancel delegate, and must run
            // the queued item's cancel delegate instead of its work.
            owner.CancelPendingRequests();

            Assert.True(finished.Wait(5000));
            Assert.True(command.Result.IsCancelled);
            Assert.Equal(ResultState.Cancelled, param.GetState());
            Assert.True(queuedCancelled);
            // 100 ms gives the request thread time to run the queued work had it been kept.
            Thread.Sleep(100);
            Assert.False(queuedRan);

            // A cancel that lands after the work began but before its command did is kept.
            var early = new UnansweredCommand();
            // Cancel is called before Execute, so Execute must return quickly with a cancelled
            // result and not wait for the request.
            early.Cancel();
            Assert.True(System.Threading.Tasks.Task.Run(early.Execute).Wait(5000));
            Assert.True(early.Result.IsCancelled);
        }
    }
}
