/*
 * Loads layer detail data for one display group and delivers it through events, either on demand
 * or on a timer. GetData and each timer tick both go through GetDataFunc, which packages a
 * security command and the refresh flag and runs GetDataAction on the request thread; both events
 * are raised back on the respond thread. GetDataAction may execute the queued server commands,
 * then builds a LayerDataSet from the local database with GetLayerTableData, which combines the
 * key infos from GetLayerKeyInfos with rows from FindOrGenerateLayerRowData. Polling follows the
 * core machine state: StartDataPoll subscribes to state changes, which start the timer on
 * FeatureReady and stop it on NetworkUnavailable, and StopDataPoll undoes both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Layer.Core.Parser;
using Common.Data;
using Common.System;
using Common.Util;
using Newtonsoft.Json.Linq;


namespace VELSANIA.Plugins.Layer.Core.Controller.LayerDetail
{
    public class LayerDetailController : ILayerDetailController, IRequestRespond
    {
        /// <summary>
        /// Guards the StateChanged subscription, so repeated StartDataPoll calls add the handler
        /// only once and StopDataPoll removes it only if it was added.
        /// </summary>
        private bool mIsListeningToSession = false;

        /// <summary>
        /// Read by GetLayerKeyInfos and GetLayerTableData on every load, so a change takes effect
        /// on the next request.
        /// </summary>
        private KeyInfoLevel mKeyInfoLevel = KeyInfoLevel.Basic;
        public KeyInfoLevel KeyInfoLevel
        {
            get
            {
                return mKeyInfoLevel;
            }
            set
            {
                // Auto is rejected because GetLayerKeyInfos and GetLayerTableData only distinguish
                // Basic from anything else.
                D.Assert(value != KeyInfoLevel.Auto);
                mKeyInfoLevel = value;
            }
        }

        /// <summary>
        /// Filters the key infos and the detail view query, and keys the update timestamp record.
        /// </summary>
        private string mDisplayGroup;
        public LayerSetting Settings { get; private set; }

        /// <summary>
        /// One timer is reused across start and stop cycles; StartLayerTimer hands it a new work
        /// item each time.
        /// </summary>
        private ManualTimer mRequestPollTimer = new ManualTimer(false);

        public LayerDetailController(string displayGroup)
        {
            mDisplayGroup = displayGroup;

            Settings = LayerSetting.Instance;
            // The shared settings instance is initialized before ShowAdvancedKeyInfo is read, and
            // the level is set through the property, so the setter's assertion applies here too.
            Settings.Initialize();
            KeyInfoLevel = Settings.ShowAdvancedKeyInfo ? KeyInfoLevel.Advanced : KeyInfoLevel.Basic;
        }

        public DateTimeOffset GetLastUpdatedTimestamp()
        {
            var record = CoreManager.Instance.ServerDb.DbAccess.Find<LayerUpdateTimestampTable>(t => t.DisplayGroup == mDisplayGroup);
            // Returns DateTimeOffset.MinValue when no record exists for this group, for example
            // after a refreshed load with no visible rows deleted it.
            return record != null ? record.LastUpdatedTimeStamp.ToLocalTime() : DateTimeOffset.MinValue;
        }

        public event Action<object, LayerEventArgs> OnLayerData;
        public event Action<object> OnLayerDataLoading;

        public void ClearAll()
        {
            // Delegates to a new KeyValuesController; nothing on this controller is reset.
            KeyValuesController keyValueController = new KeyValuesController();
            keyValueController.ClearAll();
        }

        public void StartDataPoll()
        {
            // Polling starts here only if the machine is already FeatureReady, and then the first
            // tick waits a full interval because isExecuteNow is false; otherwise the state
            // handler starts the timer later.
            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.FeatureReady)
            {
                StartLayerTimer(false);
            }
            if (mIsListeningToSession == false)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            StopLayerTimer();
            if (mIsListeningToSession == true)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        private void StartLayerTimer(bool isExecuteNow)
        {
            var timeInterval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            // An interval of zero or less disables timed polling, although StartDataPoll still
            // subscribes to state changes.
            if (timeInterval > 0)
            {
                // The work item carries true as its bool argument and calls GetDataFunc, the same
                // path GetData uses, while cancellation of the work goes to CancelWorkFunc.
                var workItem = new WorkItem<bool>() { Arg1 = true };
                workItem.ActionEvent += GetDataFunc;
                workItem.CancelEvent += CancelWorkFunc;

                mRequestPollTimer.Start(workItem, timeInterval, isExecuteNow);
            }
        }

        private void SessionModel_OnConnectionStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            // On FeatureReady the timer starts and fires at once, so data reloads as soon as the
            // session is usable; NetworkUnavailable stops it, and any other state leaves the timer
            // as it was.
            switch (e.CurrentState.Name)
            {
                case SystemCoreState.FeatureReady:
                    StartLayerTimer(true);
                    break;

                case SystemCoreState.NetworkUnavailable:
                    {
                        StopLayerTimer();
                        break;
                    }

            }
        }

        private void StopLayerTimer()
        {
            mRequestPollTimer.Stop(false);
        }


        public void GetData(bool refresh)
        {
            // Called directly, no work item exists, so null is passed.
            GetDataFunc(null, refresh);
        }

        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            SecurityAccessController.AddCommand(param);
            // Extra carries the refresh flag to GetDataAction on the request thread, and
            // CancelAction is the cancel path for this request.
            param.Extra = refresh;

            this.BeginInvokeOnRequestThread(GetDataAction, CancelAction, param);
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            // The loading event is queued to the respond thread before any command runs, so
            // listeners can show progress while the request thread works.
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnLayerDataLoading != null)
                {
                    OnLayerDataLoading(this);
                }
            });

            (new KeyValuesController()).AddCommand(param);

            // Only ids of key infos allowed at the current level and display group are requested.
            var keyInfoIds = GetLayerKeyInfos().Select(k => k.Id).ToArray();
            param.AddCommand(RefreshType.Save, "GetKeyvaluesCommand", new GetKeyvaluesCommand(keyInfoIds));

            var refresh = (bool)param.Extra;

            // With refresh false, the queued commands are never executed and the result comes only
            // from data already in the local database. With refresh true they run in turn, and the
            // first cancelled result ends the method without building data or raising OnLayerData.
            if (refresh)
            {
                foreach (var cmd in param.Commands)
                {
                    cmd.Value.Execute();

                    if (cmd.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }
            var layerDataSet = GetLayerTableData();

            // Timestamp bookkeeping happens only after a refresh without errors: if any row is
            // visible, an existing record is set to now or a new one is created; otherwise an
            // existing record is deleted.
            if (refresh && !param.HasError())
            {
                KeyValuesController.IsKeyInfoLoaded = true;
                var updatedTimestamp = CoreManager.Instance.ServerDb.DbAccess.Find<LayerUpdateTimestampTable>(t => t.DisplayGroup == mDisplayGroup);

                // Visible reflects the Pen filter in GetLayerTableData, so a group whose only rows
                // are Pen locations with ShowPen off counts as having no data.
                bool hasData = layerDataSet.Rows.Any(i => i.Visible);
                if (hasData)
                {
                    if (updatedTimestamp == null)
                    {
                        updatedTimestamp = new LayerUpdateTimestampTable() { DisplayGroup = mDisplayGroup, LastUpdatedTimeStamp = DateTimeOffset.Now };
                    }
                    else
                    {
                        updatedTimestamp.LastUpdatedTimeStamp = DateTimeOffset.Now;                        
                    }

                    CoreManager.Instance.ServerDb.DbAccess.InsertOrReplace(updatedTimestamp);
                }
                else if(updatedTimestamp != null)
                {
                    CoreManager.Instance.ServerDb.DbAccess.Delete(updatedTimestamp);
                }
            }

            // Raised on the respond thread with the request state and error data; on a load with
            // errors or without refresh, the dataset is still delivered.
            this.BeginInvokeOnRespondThread(() =>
            {
                LayerEventArgs args = new LayerEventArgs(this);
                args.State = param.GetState();
                args.ErrData = param.GetErrorData();
                args.LayerTableData = layerDataSet;

                if (OnLayerData != null)
                {
                    OnLayerData(this, args);
                }
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            // Asks the request to cancel the commands attached to it.
            param.CancelCommands();
        }


        private static void ParseLayerDetailKeyValue(GetKeyvaluesCommand getKeyValuesCommand)
        {
            // Each parsed cache row yields one condition on LocationGuid and KeyInfo. All cached
            // rows matching any condition are deleted before the parsed rows are saved, so old
            // values for each returned location and key-info pair are removed first.
            var cacheTables = LayerDataParser.Instance.ParseKeyValues(getKeyValuesCommand.Result.Value);
            var whereCondition = new List<WhereCondition>();
            foreach (var item in cacheTables)
            {
                var where = new WhereCondition();
                where.AddWhere(MembersOf<LayerKeyValuesCacheTable>.GetName(d => d.LocationGuid), WhereCondition.TypeExpression.Equal,
                                                         item.LocationGuid);
                where.AddWhere(MembersOf<LayerKeyValuesCacheTable>.GetName(d => d.KeyInfo), WhereCondition.TypeExpression.Equal, item.KeyInfo);
                whereCondition.Add(where);
            }

            CoreManager.Instance.ServerDb.DbAccess.MultipleDelete<LayerKeyValuesCacheTable>(whereCondition);
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<LayerKeyValuesCacheTable>(cacheTables, true);
        }

        private KeyInfosCacheTable[] GetLayerKeyInfos()
        {
            // All key-info rows are loaded and filtered in memory on each call; a refreshed load
            // calls this twice, once for the request ids and once for the table template.
            var keyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();
            if (mKeyInfoLevel == KeyInfoLevel.Basic)
            {
                // Basic level excludes advanced key infos; both levels keep only None or Actual
                // value types in the layer production category.
                return keyInfos.Where(k => (k.Category == "LayerProdCategory" &&
                                            k.DisplayGroup == mDisplayGroup &&
                                            (k.KeyValueType == "None" || k.KeyValueType == "Actual") &&
                                            !k.Advanced)).Select(k => k).ToArray();
            }
            else
            {
                return keyInfos.Where(k => (k.Category == "LayerProdCategory" &&
                                            (k.KeyValueType == "None" || k.KeyValueType == "Actual") &&
                                            k.DisplayGroup == mDisplayGroup)).Select(k => k).ToArray();
            }
        }

        protected void CancelWorkFunc(object obj)
        {
            // A null state means there is nothing to cancel; otherwise each request in the state's
            // RespondCollection is cancelled on the core machine.
            if (obj == null) return;
            var state = (AsyncUserState<string>)obj;
            foreach (var request in (List<object>)state.RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(request);
            }
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        private LayerDataSet GetLayerTableData()
        {
            // The view query depends on whether the level is Advanced and is parameterised by
            // display group; each returned row is one location's value for one key info.
            var list = CoreManager.Instance.ServerDb.DbAccess.Query<LayerDetailView>(new LayerDetailView().GetQuery(mKeyInfoLevel == KeyInfoLevel.Advanced), mDisplayGroup);
            var layerDataSet = new LayerDataSet();
            // Template of placeholder cells, one per allowed key info and keyed by id. After
            // sorting by DisplayName, a duplicate id keeps its first entry, and every new row
            // starts as a copy of this template.
            var dict = new Dictionary<string, IKeyValuesCellData>();

            var layerKeyInfos = GetLayerKeyInfos().OrderBy(k => k.DisplayName);


            foreach (var keyInfo in layerKeyInfos)
            {
                if (!dict.ContainsKey(keyInfo.Id))
                {
                    dict.Add(keyInfo.Id, new LayerCellData()
                    {
                        KeyInfoName = keyInfo.Name,
                        KeyInfoCategory = keyInfo.Category,
                        KeyInfoDisplayName = keyInfo.DisplayName,
                        KeyInfoDisplayCategory = keyInfo.DisplayCategory,
                        KeyInfoDisplayGroup = keyInfo.DisplayGroup,
                        KeyInfoValueType = keyInfo.KeyValueType,
                        ReadOnly = true
                    });
                }
            }

            var rows = new List<IKeyValuesRowData>();
            foreach (var keyValues in list)
            {
                // Rows are grouped by location, and a value is stored only if its key info is in
                // the template. Example: view rows (L1, K1) and (L1, K9) with only K1 allowed give
                // one L1 row whose K1 cell holds the value, with K9 dropped and other cells left
                // as read-only placeholders.
                var row = FindOrGenerateLayerRowData(rows, keyValues, dict);
                if (row != null && row.Cells.ContainsKey(keyValues.KeyInfo))
                {
                    row.Cells[keyValues.KeyInfo] = new LayerCellData()
                    {
                        Guid = keyValues.Guid,
                        KeyInfoName = keyValues.KeyInfoName,
                        KeyInfoCategory = keyValues.KeyInfoCategory,
                        KeyInfoDisplayName = keyValues.KeyInfoDisplayName,
                        KeyInfoDisplayCategory = keyValues.KeyInfoDisplayCategory,
                        KeyInfoDisplayGroup = keyValues.KeyInfoDisplayGroup,
                        KeyInfoValueType = keyValues.KeyInfoValueType,
                        Value = keyValues.Value,
                        Unit = keyValues.Unit,
                        Text = keyValues.Value,
                        Icon = keyValues.Icon,
                        Color = keyValues.Color,
                        Description = keyValues.Description,
                        ReadOnly = keyValues.ReadOnly,
                        Min = keyValues.Min,
                        Max = keyValues.Max,
                        HasMinMax = keyValues.HasMinMax,
                        Precision = keyValues.Precision,
                        UnitId = keyValues.UnitId,
                        HasRegistrations = keyValues.HasRegistrations
                    };
                }
            }
            // With ShowPen off, Pen rows stay in the set but are hidden. Because ClimateZone rows
            // take the location name as their type, a climate zone named Pen is hidden too.
            if (!Settings.ShowPen)
            {
                foreach (var row in rows)
                {
                    if (row.LocationType == "Pen")
                    {
                        row.Visible = false;
                    }
                }
            }
            layerDataSet.Rows = rows;
            list = null;
            layerKeyInfos = null;
            return layerDataSet;
        }

        protected LayerRowData FindOrGenerateLayerRowData(List<IKeyValuesRowData> existingRows, LayerDetailView layerDetailView, Dictionary<string, IKeyValuesCellData> cells)
        {
            return FindOrGenerateLayerRowData(existingRows, layerDetailView.LocationGuid, layerDetailView.LocationName,
                                       layerDetailView.LocationFarmName,
                                       layerDetailView.LocationFullName, layerDetailView.LocationFullParentName,
                                       layerDetailView.LocationParentName, layerDetailView.LocationType, layerDetailView.HasAlarm,
                                       cells);
        }

        protected LayerRowData FindOrGenerateLayerRowData(List<IKeyValuesRowData> existingRows, string locationId,
                                                          string locationName, string locationFarmName,
                                                          string locationFullName, string locationFullParentName,
                                                          string locationParentName, string locationType, bool hasAlarm,
                                                          Dictionary<string, IKeyValuesCellData> cells)
        {
            // Linear search by LocationId: the first row created for a location is reused for all
            // of its values, so its location fields come from the first view row seen.
            var row = (LayerRowData)existingRows.FirstOrDefault(r => (r.LocationId == locationId));
            if (row == null)
            {
                // A ClimateZone location gets its own name as LocationType; for example, a zone
                // named North gets type North.
                row = new LayerRowData()
                {
                    LocationId = locationId,
                    LocationName = locationName,
                    LocationFarmName = locationFarmName,
                    LocationFullName = locationFullName,
                    LocationFullParentName = locationFullParentName,
                    LocationParentName = locationParentName,
                    LocationType = locationType == "ClimateZone" ? locationName : locationType,
                    HasAlarm = hasAlarm
                };
                // Copying the dictionary gives each row its own cell map, but placeholder cell
                // objects are shared between rows until replaced; GetLayerTableData assigns new
                // cells rather than editing them.
                row.Cells = new Dictionary<string, IKeyValuesCellData>(cells);
                // When the template has a Location key, that cell shows the location name.
                if (row.Cells.ContainsKey("Location"))
                {
                    row.Cells["Location"] = new LayerCellData() { Text = locationName };
                }
                existingRows.Add(row);
            }
            return row;
        }
    }
}
