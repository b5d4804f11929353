/*
 * Builds the survey detail table: one row per location with a column per configured key info,
 * refreshed on demand or by a timer while the core machine is running. A fetch queues server
 * commands and, when a refresh is asked for, runs them on the request thread and records the
 * update time. It then raises OnSurveyData on the respond thread with rows read back from the
 * server database. The set of columns is kept in a local table that callers edit, and it falls
 * back to defaults when none of its keys is known to the key info cache. Summary locations missing
 * from the detail data are appended as empty rows.
 */
using Common.System;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Database;
using VELSANIA.Plugins.Survey.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveyDetailController : SurveyBase, ISurveyController, IKeyInfoController, IRequestRespond
    {
        #region attributes
        /// <summary>
        /// Runs mTimerWorkItem every RefreshRateInterval. It is stopped on log-off or by
        /// StopDataPoll.
        /// </summary>
        private ManualTimer mSurveyRequestTimer;
        private SurveyController mParent;
        /// <summary>
        /// Stops StateChanged from being subscribed more than once across repeated StartDataPoll
        /// calls.
        /// </summary>
        private bool mIsListeningToSession;
        #endregion

        #region properties
        #endregion

        #region constructors
        public SurveyDetailController(SurveyController parent)
        {
            mParent = parent;
            mSurveyRequestTimer = new ManualTimer(false);
        }
        #endregion

        #region delegates and events
        public event Action<object, SurveyEventArgs> OnSurveyData;

        public event Action<object> OnSurveyDataLoading;

        public event Action<object, LocalKeyInfoEventArgs> OnLocalKeyInfo;

        public event Action<object, KeyInfoEventArgs> OnKeyInfo;
        #endregion

        #region methods
        /// <summary>
        /// When the machine is already Running, the first timed fetch waits a full interval. If the
        /// machine reaches Running later, the state handler starts the timer with an immediate
        /// fetch instead.
        /// </summary>
        public void StartDataPoll()
        {
            if (CoreManager.Instance.Machine.State.Name == VELSANIA.Core.States.SystemCoreState.Running)
            {
                StartSurveyTimer(false);
            }

            if (!mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        /// <summary>
        /// Stops polling and unsubscribes, so a later Running state no longer restarts the timer
        /// until StartDataPoll is called again.
        /// </summary>
        public void StopDataPoll()
        {
            StopSurveyTimer();

            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        /// <summary>
        /// Runs the same fetch as the timer. With refresh false, no commands are executed and the
        /// event carries the data already stored.
        /// </summary>
        public void GetData(bool refresh)
        {
            GetDataFunc(null, refresh);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Returns whatever the database Insert returns for the new row.
        /// </summary>
        public int AddLocalKeyInfo(string key)
        {
            return CoreManager.Instance.ServerDb.DbAccess.Insert(new SurveyDetailLocalKeyInfosTable(key));
        }

        public void RemoveLocalKeyInfo(string key)
        {
            // Matches on the Key column, so every local key info row whose Key equals the given
            // key is deleted.
            var where = new VELSANIA.Core.Database.WhereCondition();
            where.AddWhere(MembersOf<SurveyDetailLocalKeyInfosTable>.GetName(x => x.Key), VELSANIA.Core.Database.WhereCondition.TypeExpression.Equal, key);
            CoreManager.Instance.ServerDb.DbAccess.Delete<SurveyDetailLocalKeyInfosTable>(where);
        }

        public void RemoveAllLocalKeyInfo()
        {
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<SurveyDetailLocalKeyInfosTable>();
        }

        /// <summary>
        /// Reads the configured columns on the request thread and raises OnLocalKeyInfo with them
        /// on the respond thread; the result is never returned directly.
        /// </summary>
        public void GetLocalKeyInfo()
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var args = new LocalKeyInfoEventArgs(this);
                var keyInfos = new List<KeyInfoItem>();

                // The view is filtered by the detail table's type name, so only this controller's
                // columns are listed.
                var dbLocalKeyInfos = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(new object[] { typeof(SurveyDetailLocalKeyInfosTable).Name });
                foreach (var dbKeyInfo in dbLocalKeyInfos)
                {
                    var newKeyInfo = new KeyInfoItem();
                    newKeyInfo.Id = dbKeyInfo.Id;
                    newKeyInfo.Name = dbKeyInfo.Name;
                    newKeyInfo.Category = dbKeyInfo.Category;
                    newKeyInfo.DisplayName = dbKeyInfo.DisplayName;
                    newKeyInfo.DisplayGroup = dbKeyInfo.DisplayGroup;
                    newKeyInfo.DisplayCategory = dbKeyInfo.DisplayCategory;
                    newKeyInfo.KeyValueType = dbKeyInfo.KeyValueType;
                    newKeyInfo.Advanced = dbKeyInfo.Advanced;
                    keyInfos.Add(newKeyInfo);
                }

                args.KeyInfos = keyInfos;

                this.BeginInvokeOnRespondThread(() =>
                {
                    OnLocalKeyInfo?.Invoke(this, args);
                });
            });
        }

        public void GetAllKeyInfo(KeyInfoLevel level, string[] valueTypes)
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var args = new KeyInfoEventArgs(this);
                // Unlike GetLocalKeyInfo, this parses key info data for the given level and value
                // types, using the detail table's name.
                args.KeyInfoData = KeyInfoData.ParseFromDb(typeof(SurveyDetailLocalKeyInfosTable).Name, level, valueTypes);

                this.BeginInvokeOnRespondThread(() =>
                {
                    OnKeyInfo?.Invoke(this, args);
                });
            });
        }

        private void StartSurveyTimer(bool isExecuteNow)
        {
            // An interval of zero or less leaves the timer unstarted, which turns polling off.
            int delayInterval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            if (delayInterval > 0)
            {
                // A new work item is made on each start. Arg1 true makes every timed fetch a
                // refresh that runs the commands.
                mTimerWorkItem = new WorkItem<bool>();
                mTimerWorkItem.Arg1 = true;
                mTimerWorkItem.ActionEvent += GetDataFunc;
                mTimerWorkItem.CancelEvent += CancelWorkFunc;

                mSurveyRequestTimer.Start(mTimerWorkItem, delayInterval, isExecuteNow);
            }
        }

        private WorkItem<bool> mTimerWorkItem;
        /// <summary>
        /// Only Running and LoggingOff are handled; any other state leaves the timer as it is.
        /// </summary>
        private void SessionModel_OnConnectionStateChanged(object sender, VELSANIA.Core.States.CoreStateChangedEventArgs e)
        {
            switch (e.CurrentState.Name)
            {
                case VELSANIA.Core.States.SystemCoreState.Running:
                    StartSurveyTimer(true);
                    break;

                case VELSANIA.Core.States.SystemCoreState.LoggingOff:
                    StopSurveyTimer();
                    break;
            }
        }

        private void StopSurveyTimer()
        {
            // Handlers are detached from the current work item so it no longer triggers fetches or
            // cancellation.
            if (mTimerWorkItem != null)
            {
                mTimerWorkItem.ActionEvent -= GetDataFunc;
                mTimerWorkItem.CancelEvent -= CancelWorkFunc;
            }
            mSurveyRequestTimer.Stop(false);
        }

        /// <summary>
        /// The work argument is not read: the timer passes its item and GetData passes null.
        /// </summary>
        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            // The security access command is added first, then the detail key values and camera
            // commands, which GetDataAction runs in this order.
            VELSANIA.Core.Main.Security.Controller.SecurityAccessController.AddCommand(param);
            param.AddCommand(global::Common.Data.RefreshType.AllDaysTruncatedDays, "GetSurveyDetailKeyValuesCommand", new GetSurveyDetailKeyValuesCommand());
            param.AddCommand(global::Common.Data.RefreshType.AllDaysTruncatedDays, "GetCamerasCommand", new GetCamerasCommand(typeof(SurveyDetailLocalKeyInfosTable).Name));
            // Stored in Extra because GetDataAction only receives the param and needs it to decide
            // whether to execute the commands.
            param.Extra = refresh;
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(GetDataAction, CancelAction, param);
        }

        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                OnSurveyDataLoading?.Invoke(this);
            });

            // Reseeds the columns with defaults if needed before any data is read; its return
            // value is not used here.
            EnsureKeyInfosAvailable();

            bool refresh = (bool)param.Extra;
            if (refresh)
            {
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    // A cancelled command ends the fetch at once: later commands do not run, the
                    // timestamp is not saved and OnSurveyData is not raised.
                    if (command.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            // The timestamp is saved only after a refresh whose commands reported no error.
            if (refresh && !param.HasError())
            {
                mParent.Settings.LastUpdatedSurveyDetailTimestamp = DateTimeOffset.Now;
                mParent.Settings.Update();
            }

            // The table is built inside the respond-thread callback, so its database reads happen
            // on that thread.
            this.BeginInvokeOnRespondThread(() =>
            {
                var args = new SurveyEventArgs(this);
                args.State = param.GetState();
                args.ErrData = param.GetErrorData();
                args.SurveyTableData = GetSurveyTableData();
                OnSurveyData?.Invoke(this, args);
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        /// <summary>
        /// Returns true only when the local columns were replaced by defaults. With an empty key
        /// info cache it returns false and leaves the table alone, because no key can be matched
        /// yet.
        /// </summary>
        private bool EnsureKeyInfosAvailable()
        {
            var cachedKeyInfo = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<KeyInfosCacheTable>();
            if (cachedKeyInfo == null || cachedKeyInfo.Count == 0)
            {
                return false;
            }
            var localKeyInfos = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<SurveyDetailLocalKeyInfosTable>();

            var matchingLocalKeyInfos = 0;
            foreach (var lki in localKeyInfos)
            {
                // Counts local keys present in the cache by Id. Local keys A and B with cached Ids
                // B and C give one match, and the table is kept. Local key X with cached Id B
                // gives zero matches.
                if (cachedKeyInfo.Count(i => i.Id == lki.Key) > 0)
                {
                    ++matchingLocalKeyInfos;
                }
            }

            var refreshDefaultKeyInfos = matchingLocalKeyInfos == 0;

            // Zero matches, which includes an empty local table, clears the table and saves the
            // default detail key infos.
            if (refreshDefaultKeyInfos)
            {
                CoreManager.Instance.ServerDb.DbAccess.ClearTable<SurveyDetailLocalKeyInfosTable>();
                CoreManager.Instance.ServerDb.DbAccess.SaveItems(SurveyDatabase.GetDefaultDetailKeyInfos(), true);
            }

            return refreshDefaultKeyInfos;
        }

        /// <summary>
        /// Builds rows from the detail view, the configured columns and the cached cameras, then
        /// adds the summary's locations. It also refills SurveyLocations.
        /// </summary>
        private SurveyDataSet GetSurveyTableData()
        {
            var surveyViews = CoreManager.Instance.ServerDb.DbAccess.GetView<SurveyDetailView>();
            var keyValuesLocalKeyInfosViews = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(new object[] { typeof(SurveyDetailLocalKeyInfosTable).Name });

            var surveyDataSet = new SurveyDataSet();

            // Template of read-only empty cells, one per configured key info Id; a repeated Id
            // keeps its first entry.
            var cells = new Dictionary<string, IKeyValuesCellData>();
            foreach (var ls in keyValuesLocalKeyInfosViews)
            {
                if (!cells.ContainsKey(ls.Id))
                {
                    cells.Add(ls.Id, new SurveyCellData
                    {
                        KeyInfoName = ls.Name,
                        KeyInfoCategory = ls.Category,
                        KeyInfoDisplayName = ls.DisplayName,
                        KeyInfoDisplayCategory = ls.DisplayCategory,
                        KeyInfoValueType = ls.KeyValueType,
                        ReadOnly = true,
                    });
                }
            }

            var rows = new List<IKeyValuesRowData>();
            // Replaced on every build, so it only holds locations created from the detail view in
            // this pass.
            SurveyLocations = new List<SurveyRowData>();

            var cameras = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<CamerasCacheTable>();

            foreach (var surveyView in surveyViews)
            {
                // Each view record is one key value for one location, and records with the same
                // LocationGuid share a row.
                var rowData = FindOrGenerateSurveyRowData(rows, surveyView, cells);

                // Values whose KeyInfo is not a configured column are dropped.
                if (rowData != null && rowData.Cells.ContainsKey(surveyView.KeyInfo))
                {
                    var cell = new SurveyCellData
                    {
                        Guid = surveyView.Guid,
                        KeyInfoName = surveyView.KeyInfoName,
                        KeyInfoCategory = surveyView.KeyInfoCategory,
                        KeyInfoDisplayName = surveyView.KeyInfoDisplayName,
                        KeyInfoDisplayCategory = surveyView.KeyInfoDisplayCategory,
                        KeyInfoValueType = surveyView.KeyInfoValueType,
                        Value = surveyView.Value,
                        Unit = surveyView.Unit,
                        Text = surveyView.Value,
                        Icon = surveyView.Icon,
                        Color = surveyView.Color,
                        Description = surveyView.Description,
                        ReadOnly = surveyView.ReadOnly,
                        Min = surveyView.Min,
                        Max = surveyView.Max,
                        HasMinMax = surveyView.HasMinMax,
                        Precision = surveyView.Precision,
                        UnitId = surveyView.UnitId,
                        HasRegistrations = surveyView.HasRegistrations,
                    };

                    // The camera cell also gets one hyperlink for each cached camera whose
                    // LocationId equals the row's LocationId.
                    if (surveyView.KeyInfo == "CameraCategory/Camera")
                    {
                        var locationCameras = cameras.Where(c => c.LocationId == rowData.LocationId);
                        foreach (var locationCamera in locationCameras)
                        {
                            var cam = new SurveyKeyValuesHyperLinkData
                            {
                                Name = locationCamera.Name,
                                Description = locationCamera.Description,
                                Uri = locationCamera.Uri,
                            };
                            cell.HyperLinks.Add(cam);
                        }
                    }

                    // Replaces the template cell for this column in this row only.
                    rowData.Cells[surveyView.KeyInfo] = cell;
                }
            }

            // Add Summary locations that doesn't exist in the detail
            var summaryLocations = mParent.Summary.SurveyLocations;
            if (summaryLocations != null)
            {
                // The loop runs over a copy of the summary's list.
                var summaryLocationList = summaryLocations.ToList();
                foreach (var summaryLocation in summaryLocationList)
                {
                    // Rows that already exist are left as they are. New ones get only the template
                    // cells and are not added to this controller's SurveyLocations.
                    FindOrGenerateSurveyRowData(rows, summaryLocation, cells);
                }
            }

            // With ShowPen off, rows of type "Pen" are kept but marked invisible.
            if (!mParent.Settings.ShowPen)
            {
                foreach (var row in rows)
                {
                    if (row.LocationType == "Pen")
                    {
                        row.Visible = false;
                    }
                }
            }

            surveyDataSet.Rows = rows;

            surveyViews = null;
            keyValuesLocalKeyInfosViews = null;
            return surveyDataSet;
        }

        /// <summary>
        /// Maps a view record to a row. LocationGuid becomes the LocationId, and new rows are
        /// recorded in SurveyLocations.
        /// </summary>
        protected SurveyRowData FindOrGenerateSurveyRowData(List<IKeyValuesRowData> existingRows, SurveyDetailView surveyDetailView, Dictionary<string, IKeyValuesCellData> cells)
        {
            return FindOrGenerateSurveyRowData(existingRows, surveyDetailView.Origin, surveyDetailView.LocationGuid, surveyDetailView.LocationName, surveyDetailView.LocationFarmName,
                surveyDetailView.LocationFullName, surveyDetailView.LocationFullParentName, surveyDetailView.LocationParentName, surveyDetailView.LocationType, surveyDetailView.HasAlarm, cells, true);
        }
        #endregion
    }
}
