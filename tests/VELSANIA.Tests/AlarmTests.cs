/*
 * Checks the alarm task that the core's task scheduler returns, against a TestServer: the alarms
 * it raises, which of them count as new, and that the scheduler hands back the same task each
 * time. Fetch subscribes to OnAlarmData, asks for a fetch and skips every result whose alarm ids
 * differ from the expected ones, because the task's own periodic fetch may raise older results
 * first.
 */
using System;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Alarm.Core.Controller;
using VELSANIA.Plugins.Alarm.Core.Helpers;
using Xunit;

namespace VELSANIA.Tests
{
    public class AlarmTests
    {
        /// <summary>Fetches until the alarms raised are the expected ones (the task's own fetch may come first).</summary>
        private static AlarmEventArgs Fetch(AlarmController alarms, params string[] ids)
        {
            // The handler runs on the task's thread; the blocking collection hands each event to
            // the test thread in arrival order.
            var received = new System.Collections.Concurrent.BlockingCollection<AlarmEventArgs>();
            Action<object, AlarmEventArgs> handler = (s, e) => received.Add(e);
            alarms.OnAlarmData += handler;
            // Subscribing before GetAlarms keeps a fast answer from being missed.
            alarms.GetAlarms();
            try
            {
                AlarmEventArgs result;
                // Each take waits up to 10 s, so the loop ends only when no event arrives within
                // that time, and Fetch then throws with the expected ids.
                while (received.TryTake(out result, 10000))
                {
                    // SequenceEqual compares order too: "A1","A2" does not match "A2","A1".
                    if (result.Alarms.Select(a => a.Id).SequenceEqual(ids))
                    {
                        return result;
                    }
                }
                throw new TimeoutException(string.Join(",", ids));
            }
            finally
            {
                // Removing the handler in finally keeps later Fetch calls from collecting into an
                // abandoned collection.
                alarms.OnAlarmData -= handler;
            }
        }

        [Fact]
        public void AlarmTaskRaisesTheAlarmsAndWhichOnesAreNew()
        {
            using (var server = new TestServer())
            {
                var core = TestCore.Start();
                var alarms = core.TaskScheduler.GetAlarmTask();
                using (var states = new StateRecorder(core.Machine))
                {
                    core.Machine.Connect(server.Uri, "farmer", "farm123");
                    // The recorder is disposed once Connected is seen; the fetches below need a
                    // connected machine.
                    states.WaitFor(SystemCoreState.Connected);
                }
                Fetch(alarms, "A1");
                server.Change(data => ((JArray)data["alarms"]).Add(new JObject
                {
                    ["id"] = "A2", ["displayName"] = "Water", ["description"] = "No water in house 2",
                    ["location"] = "H2", ["generationTime"] = "2026-12-14T06:10:00"
                }));

                // A1 was raised by the previous fetch, so only A2 counts as new.
                var second = Fetch(alarms, "A1", "A2");
                Assert.Equal("No water in house 2", second.NewAlarms.Single().Description);
                Assert.Same(alarms, core.TaskScheduler.GetAlarmTask());

                server.Change(data => data["alarms"] = new JArray());
                // With no ids, the empty sequence matches only the empty alarm list, and an empty
                // list has no new alarms.
                Assert.Empty(Fetch(alarms).NewAlarms);
            }
        }
    }
}
