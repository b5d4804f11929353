using System;
using System.Collections.Generic;
using System.Threading;
using Common.Data;
using Common.Plugins;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using Xunit;

namespace VELSANIA.Tests
{
    public class CoreTests
    {
        /// <summary>Version 1 stored the time as text; version 2 as ticks, moved by its scripts.</summary>
        public class StampTable : IDbTable, IUpgradableTable
        {
            [PrimaryKey, AutoIncrement]
            public int? Id { get; set; }

            public string Name { get; set; }

            public long Ticks { get; set; }

            public static int Version = 2;

            public int GetTableVersion() => Version;

            public List<string> GetPreUpgradeScript(int oldVer, int newVer) => new List<string>
            {
                "CREATE TABLE StampTable2 AS SELECT Id, Name, CAST(Stamp AS INTEGER) * 10 AS Ticks FROM StampTable",
                "DROP TABLE StampTable"
            };

            public List<string> GetPostUpgradeScript(int oldVer, int newVer) => new List<string>
            {
                "INSERT INTO StampTable SELECT * FROM StampTable2",
                "DROP TABLE StampTable2"
            };

            public string GetOldTableName(int oldVer = -1) => "StampTable";

            public List<string> GetOldTableNames() => new List<string> { "StampTable" };
        }

        [Fact]
        public void TableIsCreatedThenUpgradedByItsScripts()
        {
            var db = new BaseSQLiteDbAccess(System.IO.Path.Combine(TestCore.NewDataFolder(), "t.db"));
            db.Execute("CREATE TABLE StampTable (Id integer PRIMARY KEY AUTOINCREMENT, Name varchar, Stamp varchar)");
            db.Execute("INSERT INTO StampTable (Name, Stamp) VALUES ('a', '42')");

            db.InitializeOrUpgrade<StampTable>();

            var row = Assert.Single(db.GetAllItems<StampTable>());
            Assert.Equal(("a", 420L), (row.Name, row.Ticks));
            Assert.Equal(2, db.GetTableVersion<StampTable>());

            db.InitializeOrUpgrade<StampTable>();
            Assert.Single(db.GetAllItems<StampTable>());
        }

        [Fact]
        public void WhereConditionsDeleteOnlyMatchingRows()
        {
            var db = new BaseSQLiteDbAccess(System.IO.Path.Combine(TestCore.NewDataFolder(), "t.db"));
            db.InitializeOrUpgrade<StampTable>();
            db.SaveItems(new[] { new StampTable { Name = "a", Ticks = 1 }, new StampTable { Name = "b", Ticks = 2 }, new StampTable { Name = "c", Ticks = 2 } }, true);

            db.MultipleDelete<StampTable>(new List<WhereCondition>
            {
                new WhereCondition().AddWhere("Name", WhereCondition.TypeExpression.Equal, "a"),
                new WhereCondition().AddWhere("Name", WhereCondition.TypeExpression.Equal, "b").AddWhere("Ticks", WhereCondition.TypeExpression.Equal, 1)
            });
            db.MultipleDelete<StampTable>(new List<WhereCondition>());

            Assert.Equal(new[] { "b", "c" }, db.GetAllItems<StampTable>().ConvertAll(r => r.Name));
        }

        [Fact]
        public void SettingIsStoredChangedAndReadBackAfterRestart()
        {
            var folder = TestCore.NewDataFolder();
            var core = TestCore.Start(folder);
            Assert.Equal(60000, core.AppSettings.RefreshRateInterval);
            var changed = new ManualResetEventSlim();
            string name = null;
            core.AppSettings.OnSettingChanged += (s, e) => { name = e.ChangedSetting; changed.Set(); };

            core.AppSettings.RefreshRateInterval = 300000;
            core.AppSettings.Update();

            Assert.True(changed.Wait(5000));
            Assert.Equal("RefreshRateInterval", name);
            core = TestCore.Start(folder);
            Assert.Equal(300000, core.AppSettings.RefreshRateInterval);
            core.AppSettings.Reset();
            Assert.Equal(60000, TestCore.Start(folder).AppSettings.RefreshRateInterval);
        }

        [Plugin(Name = "TestCore", CategoryName = "Test")]
        public class TestPlugin : BasePlugin
        {
            public static List<string> Calls = new List<string>();

            public static PluginSupportedState State = PluginSupportedState.FullySupported;

            public override void OnCreated(PluginsHost host, object userParam, bool toInitialize) => Calls.Add("created");

            public override void OnPreparePreload(PluginsHost host) => Calls.Add("preload");

            public override void UpdateLocale(string locale) => Calls.Add("locale " + locale);

            public override void OnClearData(PluginsHost host, PluginClearReason reason) => Calls.Add("clear " + reason);

            public override void OnDestroyed(PluginsHost host) => Calls.Add("destroyed");

            public override PluginSupportedState GetPluginSupportedState() => State;
        }

        [Fact]
        public void PluginHostFindsPluginAndRunsItsLifecycle()
        {
            TestPlugin.Calls.Clear();
            var host = new PluginsHost("VELSANIA.Tests");
            var plugin = Assert.IsType<TestPlugin>(host.Plugins["TestCore"]);
            Assert.Equal(("TestCore", "Test"), (plugin.Name, plugin.Category));

            host.Create(null, true);
            host.UpdateLocale("de");
            TestPlugin.State = PluginSupportedState.APINotSupported;
            host.Preload();
            TestPlugin.State = PluginSupportedState.FullySupported;
            host.Preload();
            host.ClearData(PluginClearReason.Logout);
            host.Destroy();

            Assert.Equal(new[] { "created", "locale de", "preload", "clear Logout", "destroyed" }, TestPlugin.Calls);
            Assert.True(host.IsSupportedPlugin("TestCore"));
            Assert.Null(host.IsSupportedPlugin("Other"));
        }

        /// <summary>A command whose request is answered by the test.</summary>
        public class AnsweredCommand : APICommand
        {
            public WaHttpRequest Request;
            public string Parsed;

            protected override object APICall()
            {
                Request = new WaHttpRequest("http://localhost", "never");
                Request.Completed += HandleOnCompleted;
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    if (Answer != null)
                    {
                        HandleOnCompleted(Request, new RequestCompletedEventArgs(new WaHttpResponse(Answer), null, false, this));
                    }
                });
                return Request;
            }

            public string Answer;

            protected override void ParseResult() => Parsed = (string)Result.Value.ParseAsJsToken()["name"];
        }

        public class Requester : IRequestRespond
        {
        }

        [Fact]
        public void CommandRunsOnRequestThreadAndResultIsRaisedOnRespondThread()
        {
            var owner = new Requester();
            var param = new BackgroundThreadRequestParam();
            var command = new AnsweredCommand { Answer = "{\"name\":\"barn\"}" };
            param.AddCommand(Common.Data.RefreshType.Automatically, "Answered", command);
            string requestThread = null, respondThread = null;
            var done = new ManualResetEventSlim();

            owner.BeginInvokeOnRequestThread(p =>
            {
                requestThread = Thread.CurrentThread.Name;
                foreach (var c in p.Commands)
                {
                    c.Value.Execute();
                }
                owner.BeginInvokeOnRespondThread(() => { respondThread = Thread.CurrentThread.Name; done.Set(); });
            }, p => p.CancelCommands(), param);

            Assert.True(done.Wait(5000));
            Assert.Equal(("Request", "Respond"), (requestThread, respondThread));
            Assert.Equal("barn", command.Parsed);
            Assert.Equal(ResultState.Succeeded, param.GetState());
        }

        [Fact]
        public void CancelStopsRunningCommandAndDropsQueuedWork()
        {
            var owner = new Requester();
            var param = new BackgroundThreadRequestParam();
            var command = new AnsweredCommand();
            param.AddCommand(Common.Data.RefreshType.Automatically, "Unanswered", command);
            var started = new ManualResetEventSlim();
            var finished = new ManualResetEventSlim();
            var queuedRan = false;
            var queuedCancelled = false;
            owner.BeginInvokeOnRequestThread(p => { started.Set(); command.Execute(); finished.Set(); }, p => p.CancelCommands(), param);
            owner.BeginInvokeOnRequestThread<object>(p => queuedRan = true, p => queuedCancelled = true, null);
            Assert.True(started.Wait(5000));

            owner.CancelPendingRequests();

            Assert.True(finished.Wait(5000));
            Assert.True(command.Result.IsCancelled);
            Assert.Equal(ResultState.Cancelled, param.GetState());
            Assert.True(queuedCancelled);
            Thread.Sleep(100);
            Assert.False(queuedRan);
        }
    }
}
