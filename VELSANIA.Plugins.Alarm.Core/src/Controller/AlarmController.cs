/*
 * Polls the server for active alarms on a timer that runs while the core machine is connected.
 * Each tick calls GetAlarms, which runs a GetAlarmsCommand on the request thread, and the
 * command's parsing replaces the AlarmsCacheTable rows with the fetched alarms. The controller
 * then compares the alarm ids with those of the previous successful fetch to pick out the new
 * ones, and raises OnAlarmData on the respond thread. Disconnecting stops the timer and forgets
 * the known ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Mock;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.States;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Alarm.Core.Model;

namespace VELSANIA.Plugins.Alarm.Core.Controller
{
    public class AlarmEventArgs : BaseEventArgs
    {
        public AlarmEventArgs(object userState) : base(userState)
        {
        }

        /// <summary>The active alarms.</summary>
        public IEnumerable<AlarmDetailView> Alarms { get; set; }

        /// <summary>The alarms that were not there at the last fetch.</summary>
        public IEnumerable<AlarmDetailView> NewAlarms { get; set; }
    }

    /// <summary>
    /// Fetches the server's active alarms at the refresh interval while the session is
    /// connected, keeps them in AlarmsCacheTable and raises them with the new ones.
    /// </summary>
    public class AlarmController : IRequestRespond
    {
        public const string ALARMS_PATH = "wa/api/alarms";

        private class GetAlarmsCommand : APICommand
        {
            private class Entity : BaseEntity
            {
                public object GetAlarms(object userState, OnRequestCompleted handler)
                {
                    return Get(ALARMS_PATH, userState, handler);
                }
            }

            public GetAlarmsCommand()
            {
                APIName = "GetAlarms";
            }

            public List<AlarmDetailView> Alarms { get; private set; }

            protected override object APICall()
            {
                // In mock mode no request is sent: the alarms come from the static mock data, or
                // an empty array when there are none, and the completion handler is called at once
                // with them.
                if (!CoreManager.Instance.Machine.IsMock)
                {
                    return new Entity().GetAlarms(this, HandleOnCompleted);
                }
                var request = new NullHttpRequest(Machine.MOCK_URI, ALARMS_PATH);
                var alarms = new MockDataJsonReader().GetStaticValuesToken("Plugins/Alarm", "alarms");
                HandleOnCompleted(request, new RequestCompletedEventArgs(new NullHttpResponse(alarms?.ToString() ?? "[]"), null, false, this));
                return request;
            }

            protected override void ParseResult()
            {
                Alarms = Result.Value.ParseAsJsArray().ToObject<List<AlarmDetailView>>();
                var db = CoreManager.Instance.ServerDb.DbAccess;
                // The cache is emptied before saving, so it holds exactly the last successful
                // fetch; the Cast needs every AlarmDetailView to be an AlarmsCacheTable.
                db.ClearTable<AlarmsCacheTable>();
                db.SaveItems(Alarms.Cast<AlarmsCacheTable>(), true);
            }
        }

        private readonly ManualTimer mTimer = new ManualTimer(false);

        private HashSet<string> mKnownIds = new HashSet<string>();

        public event Action<object, AlarmEventArgs> OnAlarmData;

        public AlarmController()
        {
            // Makes sure the cache table exists before any fetch saves into it.
            CoreManager.Instance.ServerDb.DbAccess.InitializeOrUpgrade<AlarmsCacheTable>();
            CoreManager.Instance.Machine.StateChanged += OnStateChanged;
            if (CoreManager.Instance.Machine.IsConnected)
            {
                Start();
            }
        }

        private void OnStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            if (e.CurrentState.Name == SystemCoreState.Connected)
            {
                Start();
            }
            else if (e.CurrentState.Name == SystemCoreState.Disconnected)
            {
                mTimer.Stop();
                // Forgetting the ids makes every alarm count as new on the first fetch after
                // reconnecting.
                mKnownIds = new HashSet<string>();
            }
        }

        private void Start()
        {
            var interval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            var work = new WorkItem<bool>();
            work.ActionEvent += (w, arg) => GetAlarms();
            // A refresh interval of zero or less falls back to the ping interval.
            mTimer.Start(work, interval > 0 ? interval : CoreManager.Instance.AppSettings.PingRateInterval, true);
        }

        /// <summary>Fetches the alarms now.</summary>
        public void GetAlarms()
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var command = new GetAlarmsCommand();
                command.Execute();
                if (!command.Result.IsSuccess)
                {
                    // A failed fetch raises no event and keeps the known ids, so new alarms are
                    // still judged against the last successful fetch.
                    return;
                }
                var alarms = command.Alarms;
                var args = new AlarmEventArgs(this)
                {
                    State = Common.Data.ResultState.Succeeded,
                    Alarms = alarms,
                    NewAlarms = alarms.Where(a => !mKnownIds.Contains(a.Id)).ToList()
                };
                // Replaced only after NewAlarms is taken. If the last fetch had a and b and this
                // one has b and c, NewAlarms is c and the known ids become b and c, so a would
                // count as new again if it came back.
                mKnownIds = new HashSet<string>(alarms.Select(a => a.Id));
                this.BeginInvokeOnRespondThread(() => OnAlarmData?.Invoke(this, args));
            });
        }
    }
}
