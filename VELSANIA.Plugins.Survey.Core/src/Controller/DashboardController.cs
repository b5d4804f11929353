/*
 * Polls key values for a dashboard and offers helpers for local key info and history ranges, all
 * built on a shared server database cache. StartDataPoll and StopDataPoll tie a ManualTimer to the
 * core connection state, so the timer runs while connected and stops on disconnect. Each tick, or
 * a direct GetData call, builds a request parameter on the caller's thread. GetDataAction then
 * adds and optionally runs the key-value commands on the request thread and raises OnKeyValueData
 * with the cached rows on the respond thread. The local key-info methods edit
 * DashboardLocalKeyInfosTable, whose names GetLocalKeyInfo and the dashboard command both read,
 * and the static history methods derive date and day-number ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Common.Data;
using Common.Helper;
using Common.System;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.History.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;
using VELSANIA.Plugins.Survey.Core.Parser;
using VELSANIA.Plugins.Survey.Core.Controller;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class DashboardController : IKeyInfoController, IRequestRespond
    {
        #region  events
       /// <summary>
       /// Raised on the respond thread after each data fetch. It carries the request state, the
       /// error data and every cached key-value row, with no filtering by location.
       /// </summary>
       public event Action<object, DashboardEventArgs> OnKeyValueData;
       public event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;
       public event Action<object, KeyInfoEventArgs> OnKeyInfo;

        #endregion

        #region members

        /// <summary>
        /// True while SessionModel_OnConnectionStateChanged is attached to the machine's
        /// StateChanged. It stops repeated StartDataPoll calls from adding the handler twice, and
        /// stops StopDataPoll from removing a handler that was never added.
        /// </summary>
        private bool mIsListeningToSession;

        
        /// <summary>
        /// Drives the periodic polls and is started and stopped only through StartDashboardTimer
        /// and StopDashboardTimer.
        /// </summary>
        private ManualTimer mRequestPollTimer=new ManualTimer(false);

        /// <summary>
        /// Keys handed to GetDashboardKeyvaluesCommand. They are read each time a fetch runs, so a
        /// new value set through KeyValue applies from the next poll on.
        /// </summary>
        private string[] mKeyValue;
        private string mLocationId;

        public string[] KeyValue
        {
            get { return mKeyValue; }
            set { mKeyValue = value; }
        }

        public string LocationId
        {
            get { return mLocationId; }
            set { mLocationId = value; }
        }

        #endregion

        #region public

        public DashboardController()
        {          

        }

        public DashboardController(string[] keyValue, string locationId)
        {
            mKeyValue = keyValue;
            mLocationId = locationId;
        }

        public void StartDataPoll()
        {
            // If the core is already connected, the timer starts without an immediate fetch, so
            // the first poll waits one interval. A later switch to Connected starts it with an
            // immediate fetch instead.
            if (CoreManager.Instance.Machine.State.Name == VELSANIA.Core.States.SystemCoreState.Connected)
            {
                StartDashboardTimer(false);
            }

            if (!mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            StopDashboardTimer();

            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        #region timer

        private void StartDashboardTimer(bool isExecuteNow)
        {
            int refreshInterval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            
            // A zero or negative interval turns polling off: no work item is created and the timer
            // is not started.
            if (refreshInterval <= 0)
                return;
            // GetDataFunc is the action and CancelWorkFunc the cancel handler of this work item.
            // Arg1 is true, and GetDataFunc's bool parameter is the refresh flag.
            var workItem = new WorkItem<bool>() { Arg1 = true };
            workItem.ActionEvent += GetDataFunc;
            workItem.CancelEvent += CancelWorkFunc;
            mRequestPollTimer.Start(workItem, refreshInterval, isExecuteNow);
        }

        /// <summary>
        /// obj must be an AsyncUserState&lt;string&gt;, and any other type makes the cast throw
        /// InvalidCastException. A null argument does nothing; otherwise every request in its
        /// RespondCollection is cancelled on the machine.
        /// </summary>
        protected void CancelWorkFunc(object obj)
        {
            if (obj == null)
                return;

            var userState = (AsyncUserState<string>)obj;
            foreach (var item in userState.RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(item);
            }
        }


        private void StopDashboardTimer()
        {
            mRequestPollTimer.Stop(false);
        }

        /// <summary>
        /// Only Connected and Disconnected matter, and any other state leaves the timer as it is.
        /// Reconnecting starts the timer with an immediate fetch.
        /// </summary>
        private void SessionModel_OnConnectionStateChanged(object sender, VELSANIA.Core.States.CoreStateChangedEventArgs e)
        {
            var state = e.CurrentState.Name;
            switch (state)
            {
                case VELSANIA.Core.States.SystemCoreState.Connected:
                    StartDashboardTimer(true);
                    break;

                case VELSANIA.Core.States.SystemCoreState.Disconnected:
                    StopDashboardTimer();
                    break;
            }
        }

        #endregion

        #region get data

        /// <summary>
        /// Entry point for a one-off fetch outside the timer, passing no work item. With refresh
        /// false no command runs and only the cached table is read.
        /// </summary>
        public void GetData(bool refresh)
        {
            GetDataFunc(null,refresh);
        }

        /// <summary>
        /// Runs on the caller's thread: it only prepares the parameter and queues GetDataAction on
        /// the request thread, with CancelAction as its cancel handler. The security command is
        /// added first, ahead of the ones GetDataAction adds.
        /// </summary>
        private void GetDataFunc(WorkItem work,bool refresh)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            VELSANIA.Core.Main.Security.Controller.SecurityAccessController.AddCommand(param);

            // Boxed here and unboxed in GetDataAction as the refresh flag.
            param.Extra = refresh;
            
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }


        /// <summary>
        /// Cancels every command gathered in param, including the security command and the
        /// key-value commands.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            foreach (var command in param.Commands)
            {
                command.Value.Cancel();
            }
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            new KeyValuesController().AddCommand(param);

            string[] keys = mKeyValue;
            param.AddCommand(RefreshType.Automatically, "GetDashboardKeyvaluesCommand", new GetDashboardKeyvaluesCommand(keys));

            // With refresh false, nothing executes and the event reports whatever the cache table
            // already holds. With refresh true, the commands run in the order they were added, and
            // the first cancelled result ends the method, so no event is raised for that fetch.
            var refresh = (bool)param.Extra;
            if (refresh)
            {
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    var result = command.Value.Result;
                    
                    if (result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            // Reads every row of the key-value cache on the request thread, before switching
            // threads. GetDashboardKeyvaluesCommand rewrites this table when it runs.
            var data = GetKeyValueData();
            this.BeginInvokeOnRespondThread(
                () =>
                {
                    var arg = new DashboardEventArgs(this);
                    // State and error data are taken from param only after the commands have run.
                    arg.State = param.GetState();
                    arg.ErrData = param.GetErrorData();
                    
                    arg.KeyValueData = data;

                    

                    if (this.OnKeyValueData != null)
                    {
                        this.OnKeyValueData(this, arg);
                    }
                }
            );
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        #endregion

        /// <summary>
        /// locationId may hold several comma-separated ids. Each is trimmed and passed as its own
        /// query argument, so "a, b" becomes "a" and "b". The DisplayName of the first returned row
        /// is used, and an empty string comes back when the query returns null or no rows.
        /// </summary>
        public string GetLocationName(string locationId)
        {
            string locationName = string.Empty;

            var cacheData = CoreManager.Instance.ServerDb.DbAccess.Query<LocationsCacheTable>(new LocationsCacheTable().GetQueryWithLocationIds(locationId), locationId.Split(',').Select(id => (object)id.Trim()).ToArray());
            if (cacheData != null)
            {
                var locationItem = cacheData.FirstOrDefault();
                if (locationItem != null)
                {
                    locationName = locationItem.DisplayName;
                }
            }
            return locationName;
        }

        /// <summary>
        /// Get KeyValues data from local DB
        /// </summary>
        /// <returns></returns>
        public List<KeyValueDataSet> GetKeyValueData(string locationId)
        {
            // Loads the whole table and filters in memory, keeping only exact LocationGuid
            // matches. Unlike the parameterless overload, it does not copy PreviousValue or
            // PreviousTimeStamp.
            var keyValues =
                CoreManager.Instance.ServerDb.DbAccess.GetAllItems<DashboardKeyValuesCacheTable>().Where(k => k.LocationGuid == locationId);
            List<KeyValueDataSet> data = new List<KeyValueDataSet>();
            foreach (var keyValue in keyValues) {
                KeyValueDataSet kvDataSet = new KeyValueDataSet();
                kvDataSet.Guid = keyValue.Guid;
                kvDataSet.Value = keyValue.Value;
                kvDataSet.Unit = keyValue.Unit;
                kvDataSet.UnitId = keyValue.UnitId;
                kvDataSet.Icon = keyValue.Icon;
                kvDataSet.Color = keyValue.Color;
                kvDataSet.Description = keyValue.Description;
                kvDataSet.Min = keyValue.Min;
                kvDataSet.Max = keyValue.Max;
                kvDataSet.Precision = keyValue.Precision;
                kvDataSet.LocationGuid = keyValue.LocationGuid;
                kvDataSet.TimeStamp = keyValue.TimeStamp;
                kvDataSet.KeyInfo = keyValue.KeyInfo;
                kvDataSet.KeyInfoCategory = keyValue.KeyInfoCategory;
                kvDataSet.KeyInfoName = keyValue.KeyInfoName;
                kvDataSet.HasRegistrations = keyValue.HasRegistrations;
                data.Add(kvDataSet);
            }
            
            return data;

        }

        /// <summary>
        /// Returns every cached row regardless of location. This includes the previous value and
        /// timestamp that GetDashboardKeyvaluesCommand carries over from the prior fetch, and it is
        /// the list OnKeyValueData delivers.
        /// </summary>
        public List<KeyValueDataSet> GetKeyValueData()
        {
            var keyValues =
                CoreManager.Instance.ServerDb.DbAccess.GetAllItems<DashboardKeyValuesCacheTable>();
            List<KeyValueDataSet> data = new List<KeyValueDataSet>();
            foreach (var keyValue in keyValues)
            {
                KeyValueDataSet kvDataSet = new KeyValueDataSet();
                kvDataSet.Guid = keyValue.Guid;
                kvDataSet.Value = keyValue.Value;
                kvDataSet.Unit = keyValue.Unit;


                kvDataSet.UnitId = keyValue.UnitId;
                kvDataSet.Icon = keyValue.Icon;
                kvDataSet.Color = keyValue.Color;
                kvDataSet.Description = keyValue.Description;

                kvDataSet.Min = keyValue.Min;
                kvDataSet.Max = keyValue.Max;
                kvDataSet.Precision = keyValue.Precision;
                kvDataSet.LocationGuid = keyValue.LocationGuid;
                kvDataSet.TimeStamp = keyValue.TimeStamp;
                kvDataSet.PreviousValue = keyValue.PreviousValue;
                kvDataSet.PreviousTimeStamp = keyValue.PreviousTimeStamp;
                kvDataSet.KeyInfo = keyValue.KeyInfo;
                kvDataSet.KeyInfoCategory = keyValue.KeyInfoCategory;
                kvDataSet.KeyInfoName = keyValue.KeyInfoName;
                kvDataSet.HasRegistrations = keyValue.HasRegistrations;
                data.Add(kvDataSet);
            }

            return data;
        }

        #endregion 

        #region local key info

        /// <summary>
        /// Inserts one row built from key alone and returns the int that Insert yields.
        /// </summary>
        public int AddLocalKeyInfo(string key)
        {
            var keyInfo = new DashboardLocalKeyInfosTable(key);
            return CoreManager.Instance.ServerDb.DbAccess.Insert(keyInfo);
        }


        /// <summary>
        /// Deletes every row whose Key equals key, so duplicates go together.
        /// </summary>
        public void RemoveLocalKeyInfo(string key)
        {
            var wc = new WhereCondition();
            wc.AddWhere(MembersOf<DashboardLocalKeyInfosTable>.GetName(x => x.Key), WhereCondition.TypeExpression.Equal, key);

            CoreManager.Instance.ServerDb.DbAccess.Delete<DashboardLocalKeyInfosTable>(wc);
        }

        /// <summary>
        /// Same insert, with null as the second constructor argument and the group id as the third.
        /// </summary>
        public int AddDashboardLocalKeyInfo(string key ,string groupId )
        {
            var keyInfo = new DashboardLocalKeyInfosTable(key, null, groupId);
            return CoreManager.Instance.ServerDb.DbAccess.Insert(keyInfo);
        }


        /// <summary>
        /// The argument is compared with KeyCategoryGroup, not Key, so every row of that group is
        /// deleted.
        /// </summary>
        public void RemoveDashboardLocalKeyInfo(string key)
        {
            var wc = new WhereCondition();
            wc.AddWhere(MembersOf<DashboardLocalKeyInfosTable>.GetName(x => x.KeyCategoryGroup), WhereCondition.TypeExpression.Equal, key);

            CoreManager.Instance.ServerDb.DbAccess.Delete<DashboardLocalKeyInfosTable>(wc);
        }

        /// <summary>
        /// Empties the table. GetLocalKeyInfo then reports no keys, and
        /// GetDashboardKeyvaluesCommand sends only the keys passed to it.
        /// </summary>
        public void RemoveAllLocalKeyInfo()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<DashboardLocalKeyInfosTable>();
        }

        /// <summary>
        /// The work runs on the request thread and the event on the respond thread. The three cache
        /// tables only act as a gate: if any is null or empty, the method ends and raises no event.
        /// The reported list itself comes from LocalKeyInfosView.
        /// </summary>
        public void GetLocalKeyInfo()
        {
            this.BeginInvokeOnRequestThread(
            () =>
            {
                var cacheData = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();
                if (cacheData == null || cacheData.Count == 0)
                    return;

                var locationData = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<LocationsCacheTable>();
                if (locationData == null || locationData.Count == 0)
                    return;

                var keyValueData = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<DashboardKeyValuesCacheTable>();
                if (keyValueData == null || keyValueData.Count == 0)
                    return;


                var arg = new LocalKeyInfoEventArgs(this);
                var keyInfoList = new List<KeyInfoItem>();

                // The view is requested with DashboardLocalKeyInfosTable's type name, the same
                // call GetDashboardKeyvaluesCommand uses to collect key names.
                var localKeyInfoList = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(DashboardLocalKeyInfosTable).Name);
                foreach (var keyInfo in localKeyInfoList)
                {
                    KeyInfoItem keyItem = new KeyInfoItem();
                    keyItem.Id = keyInfo.Id;
                    keyItem.Name = keyInfo.Name;
                    keyItem.Category = keyInfo.Category;
                    keyItem.DisplayName = keyInfo.DisplayName;
                    keyItem.DisplayGroup = keyInfo.DisplayGroup;
                    keyItem.DisplayCategory = keyInfo.DisplayCategory;
                    keyItem.KeyValueType = keyInfo.KeyValueType;
                    keyItem.Advanced = keyInfo.Advanced;

                    keyInfoList.Add(keyItem);
                }
                
                arg.KeyInfos = keyInfoList;
               
                this.BeginInvokeOnRespondThread(() =>
                {
                    if (this.OnLocalKeyInfo != null)
                    {
                        this.OnLocalKeyInfo(this, arg);
                    }
                });
            });
        }
        

        #endregion
        #region key info

        /// <summary>
        /// Parses key info for the local key table name with the given level and value types.
        /// Unlike GetLocalKeyInfo there is no empty-cache check, so OnKeyInfo is raised unless
        /// parsing throws.
        /// </summary>
        public void GetAllKeyInfo(KeyInfoLevel level, String[] valueTypes)
        {
            this.BeginInvokeOnRequestThread(
            () =>
            {
                var arg = new KeyInfoEventArgs(this);

                arg.KeyInfoData = KeyInfoData.ParseFromDb(typeof(DashboardLocalKeyInfosTable).Name, level, valueTypes, null);
                this.BeginInvokeOnRespondThread(() =>
                {
                    if (this.OnKeyInfo != null)
                    {
                        this.OnKeyInfo(this, arg);
                    }
                });
            });
        }

        #endregion

        #region history

        /// <summary>
        /// Only one member exists, so ParseBatchMode and ParseDateMode always output Last24Hr.
        /// </summary>
        public enum RangeType
        {
            Last24Hr
        }

        /// <summary>
        /// Writes defaults back into the caller's historySetting: a DateCustomFrom of
        /// DateTime.MinValue becomes today at midnight, and a DateCustomTo of DateTime.MinValue
        /// becomes today at 23:59:59. Both modes then give the same window: toDateTime is
        /// RoundHourUp of the current time and fromDateTime is 24 hours earlier. DaysBack is
        /// reported back as Date, and neither the custom dates nor batchCurrentDayNumber change the
        /// outputs.
        /// </summary>
        public static void GetHistoryRangeParams(HistorySetting historySetting, int batchCurrentDayNumber, out HistoryMode historyMode, out DateTime fromDateTime, out DateTime toDateTime)
        {
            if (historySetting.DateCustomFrom == DateTime.MinValue)
                historySetting.DateCustomFrom = DateTime.Today;

            if (historySetting.DateCustomTo == DateTime.MinValue)
                historySetting.DateCustomTo = (DateTime.Today.AddDays(1).AddSeconds(-1));

            historyMode = (HistoryMode)historySetting.HistoryMode;
            RangeType rangeType = (RangeType)historySetting.HistoryType;

            if (historyMode == HistoryMode.DaysBack)
            {
                toDateTime = DateTimeHelper.RoundHourUp(DateTime.Now);
                fromDateTime = toDateTime.AddHours(-24);
                historyMode = HistoryMode.Date;
                return;
            }
            else
            {
                D.Assert(historyMode == HistoryMode.Date);
                toDateTime = DateTimeHelper.RoundHourUp(DateTime.Now);
                fromDateTime = toDateTime.AddHours(-24);
            }
        }

        /// <summary>
        /// Ignores historySetting. The range is always Last24Hr with one day back, and the day
        /// number is the current one plus one, so 5 gives 6.
        /// </summary>
        public static void ParseBatchMode(HistorySetting historySetting, int currentBatchDayNumber, out RangeType batchRangeType, out int batchDaysBack, out int batchDayNumber)
        {

            batchRangeType = RangeType.Last24Hr;
            batchDaysBack = 1;
            batchDayNumber = currentBatchDayNumber + 1;

        }

        /// <summary>
        /// Gives the same 24-hour window as GetHistoryRangeParams and ignores both inputs.
        /// </summary>
        public static void ParseDateMode(HistorySetting historySetting, int batchCurrentDayNumber, out RangeType dateRangeType, out DateTime dateFromDate, out DateTime dateToDate)
        {
            dateRangeType = RangeType.Last24Hr;
            dateToDate = DateTimeHelper.RoundHourUp(DateTime.Now);
            dateFromDate = dateToDate.AddHours(-24);

        }

        /// <summary>
        /// The days-back bounds are fixed at 1 here and 999 in GetMaxDaysBack, whatever batch or
        /// day is passed.
        /// </summary>
        public static int GetMinDaysBack()
        {
            return 1;
        }

        public static int GetMaxDaysBack(BatchesCacheTable currentBatch, int selectedDayNumber)
        {
            return 999;
        }

        /// <summary>
        /// Subtracts the days elapsed since the batch was generated from its DayNo, dropping the
        /// fraction. A batch with DayNo 10 generated 3.5 days ago gives 10 - 3 = 7, and with no
        /// batch the minimum is 0.
        /// </summary>
        public static int GetMinDayNumber(BatchesCacheTable currentBatch)
        {
            if (currentBatch != null)
            {
                double daysDiff = (DateTime.Now - currentBatch.GenerationTime).TotalDays;
                int minDayNo = currentBatch.DayNo - (int)daysDiff;
                return minDayNo;
            }
            else
                return 0;
        }

        /// <summary>
        /// One past the batch's DayNo, so 10 gives 11, or 999 when there is no batch.
        /// </summary>
        public static int GetMaxDayNumber(BatchesCacheTable currentBatch)
        {
            if (currentBatch != null)
                return currentBatch.DayNo+1;
            else
                return 999;
        }

        /// <summary>
        /// Five years before today's midnight, ignoring the batch.
        /// </summary>
        public static DateTime GetMinDate(BatchesCacheTable currentBatch)
        {
            return DateTime.Today.AddYears(-5);
        }

        /// <summary>
        /// Tomorrow at midnight, so the range covers all of today.
        /// </summary>
        public static DateTime GetMaxDate(BatchesCacheTable currentBatch)
        {
            return DateTime.Today.AddDays(1);
        }

        #endregion
    }

}
