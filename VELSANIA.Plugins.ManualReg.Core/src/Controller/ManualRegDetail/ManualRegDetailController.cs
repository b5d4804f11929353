/*
 * Loads manual registration data for the detail view, either on a timer tied to the core state
 * machine or on demand. StartDataPoll subscribes to state changes and starts the poll timer once
 * data is loaded. Each tick or GetData call queues GetDataAction on the request thread, which may
 * run key-value commands against the server and then reads the local database views into rows of
 * cells. The loading signal and the results are raised on the respond thread. After a refresh
 * without errors, the last-update timestamp row is written or removed, and GetLastUpdatedTimestamp
 * reads it back.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common.Data;
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Parser;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using Newtonsoft.Json;

namespace VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegDetail
{
    public class ManualRegDetailController : IManualRegDetailController, IRequestRespond
    {
        #region private fields
        /// <summary>
        /// Guards the StateChanged subscription, so repeated StartDataPoll calls attach the handler
        /// once and StopDataPoll detaches it only if it is attached.
        /// </summary>
        private bool mIsListeningToSession = false;
        /// <summary>
        /// Timer that drives periodic GetDataFunc calls; StartManualRegTimer starts it and
        /// StopManualRegTimer stops it.
        /// </summary>
        private ManualTimer mRequestPollTimer = new ManualTimer(false);
        #endregion

        #region public properties

        public event Action<object, ManualRegEventArgs> OnManualRegData;
        public event Action<object> OnManualRegDataLoading;

        public ManualRegSetting Settings { get; private set; }

        #endregion

        #region Constructor

        public ManualRegDetailController()
        {
            // Settings is the shared singleton, so every controller reads the same ShowPen value
            // when building rows; Initialize still runs each time a controller is constructed.
            Settings = ManualRegSetting.Instance;
            Settings.Initialize();
        }

        //manual reg is different from other tables, because it holds a lot more data and more often updated
        //since the dependable table changes when its task is completed, we cannot rely on the dependable table's
        //lastupdated time, therefore we store the last updated timestamp in ManualRegUpdateTimestampTable
        public DateTimeOffset GetLastUpdatedTimestamp()
        {
            // Reads the single timestamp row that GetDataAction writes after a refresh with
            // visible rows and deletes after a refresh with none.
            var timestamp = CoreManager.Instance.ServerDb.DbAccess.Find<ManualRegUpdateTimestampTable>(t => t.DisplayGroup == "");

            if (timestamp != null)
            {
                // The stored value is converted to local time before it is returned.
                return timestamp.LastUpdatedTimeStamp.ToLocalTime();
            }

            // MinValue means no refresh has recorded data, or the last refresh found no visible
            // rows.
            return DateTimeOffset.MinValue;
        }
        #endregion
        #region public method
        public void ClearAll()
        {
            // Clearing is delegated to a new KeyValuesController.
            var kvc = new KeyValuesController();
            kvc.ClearAll();
        }

        #endregion

        #region Pubic Function

        /// <summary>
        /// Start polling
        /// </summary>
        public void StartDataPoll()
        {
            // Polling starts at once only if data is already loaded; otherwise the state handler
            // starts it on entering DataLoaded, with an immediate first request.
            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.DataLoaded)
            {
                StartManualRegTimer();
            }

            if (!mIsListeningToSession)
            {
                // The subscription stays in place, so polling resumes on each later return to
                // DataLoaded, for example after a UserSwitch stopped it.
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        /// <summary>
        /// Stop polling
        /// </summary>
        public void StopDataPoll()
        {
            // The timer is stopped even when no subscription exists.
            StopManualRegTimer();

            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        #endregion

        #region Private function

        /// <summary>
        /// Start the polling timer
        /// </summary>
        private void StartManualRegTimer(bool isExecuteNow = false)
        {
            var interval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            // A zero or negative refresh rate turns polling off entirely; GetData can still be
            // called directly.
            if (interval > 0)
            {
                // The work item carries true and calls GetDataFunc on each tick and CancelWorkFunc
                // on cancel.
                var work = new WorkItem<bool>
                {
                    Arg1 = true
                };
                work.ActionEvent += GetDataFunc;
                work.CancelEvent += CancelWorkFunc;
                // isExecuteNow is passed through; the state handler sets it so the first load does
                // not wait a full interval.
                mRequestPollTimer.Start(work, interval, isExecuteNow);
            }
        }

        /// <summary>
        /// Handles when session model state has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SessionModel_OnConnectionStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            // Only these two states matter; any other state leaves the timer as it is.
            switch (e.CurrentState.Name)
            {
                case SystemCoreState.DataLoaded:
                    StartManualRegTimer(true);
                    break;
                case SystemCoreState.UserSwitch:
                    // Polling stops on a user switch but the subscription stays, so the next
                    // DataLoaded restarts it.
                    StopManualRegTimer();
                    break;
            }
        }

        /// <summary>
        /// Stop requesting
        /// </summary>
        private void StopManualRegTimer()
        {
            mRequestPollTimer.Stop(false);
        }

        public void GetData(bool refresh)
        {
            // On-demand load outside the timer; there is no work item, so null is passed.
            GetDataFunc(null, refresh);
        }

        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            // The security command joins the same param, so it runs with the key-value commands
            // when refresh is true.
            SecurityAccessController.AddCommand(param);
            // Extra carries the refresh flag to the request thread, where GetDataAction casts it
            // back to bool.
            param.Extra = refresh;

            // GetDataAction runs on the request thread, and CancelAction is registered to cancel
            // its commands.
            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        /// <summary>
        /// Background thread for requesting data
        /// </summary>
        /// <param name="param"></param>
        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            // Listeners learn a load has begun before any command or query runs.
            RespondExtension.BeginInvokeOnRespondThread(this, () => OnManualRegDataLoading?.Invoke(this));

            var kvc = new KeyValuesController();
            // The key-value controller adds its commands to the same param as the security
            // command.
            kvc.AddCommand(param);

            var ids = GetManualRegKeyInfos().Select(k => k.Id).ToArray();
            // Fetches values for the fixed manual registration key infos found in the local cache;
            // if none are cached, the id array is empty.
            param.AddCommand(RefreshType.Normal, nameof(GetKeyvaluesCommand), new GetKeyvaluesCommand(ids, false));

            var manualRegLocalKeyInfosData = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ManualRegLocalKeyInfosTable>();
            var readOnlyKeys = manualRegLocalKeyInfosData.Select(k => k.Key).ToArray();
            // Read-only keys come from the local key infos table and are fetched with the flag
            // true. The distinct name keeps this command apart from the one added under nameof
            // above.
            param.AddCommand(RefreshType.Normal, "GetReadOnlyCommand", new GetKeyvaluesCommand(readOnlyKeys, true));
            
            var refresh = (bool)param.Extra;
            // Without refresh no command runs, and only locally stored data is read below.
            if (refresh)
            {
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    // A cancelled command ends the load at once: no later command runs, the
                    // timestamp is untouched and OnManualRegData is not raised, though
                    // OnManualRegDataLoading has already fired.
                    if (command.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            // The tables are read after the commands, so they reflect whatever the refresh stored.
            var manualRegDataSet = GetManualRegTableData();
            var readOnlyData = GetReadOnlyData();
            // The timestamp is maintained only after a refresh in which no command reported an
            // error.
            if (refresh && !param.HasError())
            {
                // IsKeyInfoLoaded is static, so this marks key infos as loaded for every
                // KeyValuesController.
                KeyValuesController.IsKeyInfoLoaded = true;
                var updated = CoreManager.Instance.ServerDb.DbAccess.Find<ManualRegUpdateTimestampTable>(t => t.DisplayGroup == "");
                //here we save last updated manualreg data into db for future use
                bool hasData = manualRegDataSet.Rows.Any(i => i.Visible);
                // Only visible rows count: with ShowPen off, a result made only of Pen rows counts
                // as no data and the timestamp row is deleted.
                if (hasData)
                {
                    // The first refresh with data creates the row; later ones update its time, and
                    // InsertOrReplace stores either case.
                    if (updated == null)
                    {
                        updated = new ManualRegUpdateTimestampTable { DisplayGroup = "", LastUpdatedTimeStamp = DateTimeOffset.Now };
                    }
                    else
                    {
                        updated.LastUpdatedTimeStamp = DateTimeOffset.Now;
                    }
                    CoreManager.Instance.ServerDb.DbAccess.InsertOrReplace(updated);
                }
                else if (updated != null)
                {
                    //no data, delete last update timestamp
                    CoreManager.Instance.ServerDb.DbAccess.Delete(updated);
                }
            }
            // Results go out with the param's state and error data, so refresh errors reach
            // listeners together with whatever local data was read.
            RespondExtension.BeginInvokeOnRespondThread(this, () =>
            {
                var args = new ManualRegEventArgs(this)
                {
                    State = param.GetState(),
                    ErrData = param.GetErrorData(),
                    ManualRegTableData = manualRegDataSet,
                    ReadOnlyData = readOnlyData,
                };
                OnManualRegData?.Invoke(this, args);
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        /// <summary>
        /// Parses the command result into cache rows, deletes stored rows with the same
        /// LocationGuid and KeyInfo, then saves the parsed rows, so each location and key pair is
        /// replaced rather than added twice.
        /// </summary>
        private static void ParseManualRegDetailKeyValue(GetKeyvaluesCommand getKeyValuesCommand)
        {
            var keyValueCacheTable = ManualRegDataParser.Instance.ParseKeyValues(getKeyValuesCommand.Result.Value);

            var whereClauses = new List<WhereCondition>();
            foreach (var item in keyValueCacheTable)
            {
                var condition = new WhereCondition();
                condition.AddWhere(MembersOf<ManualRegKeyValuesCacheTable>.GetName(x => x.LocationGuid), WhereCondition.TypeExpression.Equal, item.LocationGuid);
                condition.AddWhere(MembersOf<ManualRegKeyValuesCacheTable>.GetName(x => x.KeyInfo), WhereCondition.TypeExpression.Equal, item.KeyInfo);
                whereClauses.Add(condition);
            }

            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<ManualRegKeyValuesCacheTable>(whereClauses);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems(keyValueCacheTable, true);
        }

        private KeyInfosCacheTable[] GetManualRegKeyInfos()
        {
            // All cached key infos are loaded and then filtered in memory against the fixed id
            // list below.
            var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();

            List<string> ids = new List<string>();
            ids.Add("BroilerProdCategory/BirdsDeadCulledAsHatched");
            ids.Add("BroilerProdCategory/BroilerGroupDeadAsHatched");
            ids.Add("BroilerProdCategory/BroilerGroupCulledAsHatched");
            ids.Add("BroilerProdCategory/BroilerGroupRemovedAsHatched");
            ids.Add("BroilerProdCategory/BroilerGroupWeightAsHatched");
            ids.Add("BroilerProdCategory/InspectionWeightAsHatched");
            ids.Add("BreederProdCategory/BirdsDeadCulledFemale");
            ids.Add("BreederProdCategory/BreederGroupDeadFemale");
            ids.Add("BreederProdCategory/BreederGroupCulledFemale");
            ids.Add("BreederProdCategory/BreederGroupInvestigatedFemale");
            ids.Add("BreederProdCategory/BreederGroupRemovedFemale");
            ids.Add("BreederProdCategory/BirdsDeadCulledMale");
            ids.Add("BreederProdCategory/BreederGroupDeadMale");
            ids.Add("BreederProdCategory/BreederGroupCulledMale");
            ids.Add("BreederProdCategory/BreederGroupInvestigatedMale");
            ids.Add("BreederProdCategory/BreederGroupRemovedMale");
            ids.Add("BreederProdCategory/AdjustedEggsTotal");
            ids.Add("BreederProdCategory/EggsTotal");
            ids.Add("BreederProdCategory/EggWeight");
            ids.Add("LayerProdCategory/BirdsDeadCulledFemale");
            ids.Add("LayerProdCategory/LayerGroupDeadFemale");
            ids.Add("LayerProdCategory/LayerGroupCulledFemale");
            ids.Add("LayerProdCategory/LayerGroupWeightFemale");
            ids.Add("LayerProdCategory/InspectionWeightFemale");
            ids.Add("LayerProdCategory/AdjustedEggsTotal");
            ids.Add("LayerProdCategory/EggsTotal");
            ids.Add("LayerProdCategory/EggWeight");

            // Ids missing from the cache are dropped without notice; the result follows the cache
            // order, not the list order.
            return keyInfos.Where(k => ids.Contains(k.Id)).ToArray();
        }

        protected void CancelWorkFunc(object obj)
        {
            // There is nothing to cancel when no user state is passed.
            if (obj == null)
            {
                return;
            }

            // The state must be an AsyncUserState<string>; any other type throws here.
            var userState = (AsyncUserState<string>)obj;

            foreach (var respond in userState.RespondCollection)
            {
                // Each pending respond is cancelled through the state machine.
                CoreManager.Instance.Machine.CancelRequest(respond);
            }
        }

        public void CancelRequests()
        {
            // Cancels pending requests but, unlike StopDataPoll, leaves the timer and the
            // subscription running.
            this.CancelPendingRequests();
        }
        #endregion

        #region Manual Reg Detail data
        private ManualRegDataSet GetManualRegTableData()
        {
            // The view builds its own query; each result row holds one key value for one location.
            var sql = new ManualRegDetailView().GetQuery();
            var data = CoreManager.Instance.ServerDb.DbAccess.Query<ManualRegDetailView>(sql);

            var manualRegDataSet = new ManualRegDataSet();

            // cells is never filled in this method, so each new row starts with an empty cell
            // dictionary.
            var cells = new Dictionary<string, IKeyValuesCellData>();
            var existingRows = new List<IKeyValuesRowData>();
            // cellIndex runs across the whole loop and resets only when a new row appears, so
            // indices count within a row only if the query returns each location's values
            // together. For example, A, A, B gives A the indices 0 and 1 and B the index 0.
            int cellIndex = 0;
            foreach (var detail in data)
            {
                var rowData = FindOrGenerateManualRegRowData(existingRows, detail, cells);
                if (rowData != null)
                {
                    if (rowData.Cells.Count == 0)
                    {
                        cellIndex = 0;
                    }

                    // Cells are keyed by KeyInfo, so a repeated key for the same location replaces
                    // the earlier cell while cellIndex still advances.
                    rowData.Cells[detail.KeyInfo] = new ManualRegCellData
                    {
                        Index = cellIndex,
                        Guid = detail.Guid,
                        KeyInfoName = detail.KeyInfoName,
                        KeyInfoCategory = detail.KeyInfoCategory,
                        KeyInfoDisplayName = detail.KeyInfoDisplayName,
                        KeyInfoDisplayCategory = detail.KeyInfoDisplayCategory,
                        KeyInfoDisplayGroup = detail.KeyInfoDisplayGroup,
                        KeyInfoValueType = detail.KeyInfoValueType,
                        Value = detail.Value,
                        Unit = detail.Unit,
                        Text = detail.Value,
                        Description = detail.Description,
                        ReadOnly = detail.ReadOnly,
                        Min = detail.Min,
                        Max = detail.Max,
                        HasMinMax = detail.HasMinMax,
                        Precision = detail.Precision,
                        UnitId = detail.UnitId
                    };
                    cellIndex++;
                }
            }
            // Hide pen location if we shouldn't show pen location on manual regs list
            if (!Settings.ShowPen)
            {
                // Pen rows stay in the list but are marked invisible, and GetDataAction counts
                // only visible rows for the timestamp.
                foreach (var row in existingRows)
                {
                    // ManualRegZone rows had their type replaced by the location name, so only
                    // rows whose type is literally Pen match.
                    if (row.LocationType == "Pen")
                    {
                        row.Visible = false;
                    }
                }
            }

            manualRegDataSet.Rows = existingRows;
            return manualRegDataSet;
        }

        /// <summary>
        /// Get readonly View Data from databse
        /// </summary>
        /// <returns></returns>
        private List<ManualRegReadOnlyView> GetReadOnlyData()
        {
            // The read-only view is returned whole, without grouping into rows.
            var sql = new ManualRegReadOnlyView().GetQuery();
            return CoreManager.Instance.ServerDb.DbAccess.Query<ManualRegReadOnlyView>(sql);
        }

        protected ManualRegRowData FindOrGenerateManualRegRowData(List<IKeyValuesRowData> existingRows, ManualRegDetailView detail, Dictionary<string, IKeyValuesCellData> cells)
        {
            // Unpacks the location fields of a view row for the overload below.
            return FindOrGenerateManualRegRowData(existingRows,
                detail.LocationGuid, detail.LocationName, detail.LocationFarmName, detail.LocationFullName,
                detail.LocationFullParentName, detail.LocationParentName, detail.LocationType, cells);
        }

        protected ManualRegRowData FindOrGenerateManualRegRowData(List<IKeyValuesRowData> existingRows, string locationId,
            string locationName, string locationFarmName, string locationFullName, string locationFullParentName, string locationParentName, string locationType,
            Dictionary<string, IKeyValuesCellData> cells)
        {
            // Find existing row or generate
            var rowData = (ManualRegRowData)existingRows.FirstOrDefault(r => r.LocationId == locationId);
            // Rows are matched by LocationId only; the first row's other location fields are kept
            // for every later match.
            if (rowData == null)
            {
                // A ManualRegZone location shows its own name as its type; any other type is
                // copied as it is.
                rowData = new ManualRegRowData
                {
                    LocationId = locationId,
                    LocationName = locationName,
                    LocationFarmName = locationFarmName,
                    LocationFullName = locationFullName,
                    LocationFullParentName = locationFullParentName,
                    LocationParentName = locationParentName,
                    LocationType = locationType == "ManualRegZone" ? locationName : locationType
                };
                // The template dictionary is copied, so no two rows share a cell dictionary, and
                // no row shares the caller's.
                rowData.Cells = new Dictionary<string, IKeyValuesCellData>(cells);
                //Save Location Column in DataGrid
                if (rowData.Cells.ContainsKey("Location"))
                {
                    // If the template has a Location column, the new row's copy gets a cell
                    // showing the location name.
                    rowData.Cells["Location"] = new ManualRegCellData { Text = locationName };
                }
                existingRows.Add(rowData);
            }
            return rowData;
        }
        #endregion
    }
}
