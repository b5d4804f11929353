/*
 * Polls the server for survey summary key values and cameras while the core is Running, then
 * builds a table with one row per location from the local database and hands it to listeners on
 * the respond thread. StartDataPoll and StopDataPoll manage both the polling timer and a
 * subscription to core state changes: Running restarts the timer, and LoggingOff stops it. Each
 * round, GetDataFunc puts the security and data commands into one request, and GetDataAction runs
 * it on the request thread. GetDataAction raises the loading event, checks the chosen columns,
 * runs the commands when refreshing, saves the update time and raises OnSurveyData. The chosen
 * columns live in SurveySummaryLocalKeyInfosTable, which the Add and Remove methods change and
 * GetLocalKeyInfo and GetAllKeyInfo read.
 */
using Common.Data;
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
    /// <summary>
    /// Loads the summary key values and cameras for each location, builds the table rows, and
    /// raises events on the respond thread. The detail table adds the locations listed here.
    /// </summary>
    public class SurveySummaryController : SurveyBase, ISurveyController, IKeyInfoController, IRequestRespond
    {
        #region attributes
        /// <summary>
        /// Drives the repeated work item; StartSurveyTimer and StopSurveyTimer start and stop it,
        /// and it lives as long as the controller.
        /// </summary>
        private ManualTimer mSurveyRequestTimer;
        private SurveyController mParent;
        /// <summary>
        /// True while SessionModel_OnConnectionStateChanged is attached to the core's StateChanged,
        /// so repeated Start or Stop calls add or remove it only once.
        /// </summary>
        private bool mIsListeningToSession;
        /// <summary>
        /// The work item the timer currently runs; kept so that StopSurveyTimer can detach its
        /// handlers. It is null until the timer first starts.
        /// </summary>
        private WorkItem<bool> mTimerWorkItem;
        #endregion

        #region constructors
        /// <summary>
        /// The parent's Settings supply ShowPen and store the time of the last successful refresh.
        /// </summary>
        public SurveySummaryController(SurveyController parent)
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
        /// Polling starts at once only while the core is Running; otherwise it starts once Running
        /// is reached.
        /// </summary>
        public void StartDataPoll()
        {
            // Here the timer starts with isExecuteNow false, whereas the switch to Running passes
            // true.
            if (CoreManager.Instance.Machine.State.Name == VELSANIA.Core.States.SystemCoreState.Running)
            {
                StartSurveyTimer(false);
            }

            // Without this guard, a second StartDataPoll would attach the handler twice, and each
            // state change would then restart the timer twice.
            if (!mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = true;
            }
        }

        public void StopDataPoll()
        {
            // The timer stops even when no handler is attached.
            StopSurveyTimer();

            if (mIsListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                mIsListeningToSession = false;
            }
        }

        /// <summary>
        /// Runs one round outside the timer, with no work item. When refresh is false, it only
        /// reads what the database already holds.
        /// </summary>
        public void GetData(bool refresh)
        {
            GetDataFunc(null, refresh);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }

        public int AddLocalKeyInfo(string key)
        {
            // Adds a chosen column by its key and returns the result of the insert.
            return CoreManager.Instance.ServerDb.DbAccess.Insert(new SurveySummaryLocalKeyInfosTable(key));
        }

        public void RemoveLocalKeyInfo(string key)
        {
            // Deletes every chosen column whose Key equals key.
            var where = new VELSANIA.Core.Database.WhereCondition();
            where.AddWhere(MembersOf<SurveySummaryLocalKeyInfosTable>.GetName(x => x.Key), VELSANIA.Core.Database.WhereCondition.TypeExpression.Equal, key);
            CoreManager.Instance.ServerDb.DbAccess.Delete<SurveySummaryLocalKeyInfosTable>(where);
        }

        public void RemoveAllLocalKeyInfo()
        {
            // Empties the chosen columns. The next round's EnsureKeyInfosAvailable then saves the
            // defaults, as long as the key info cache is not empty.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<SurveySummaryLocalKeyInfosTable>();
        }

        /// <summary>
        /// Reads the chosen columns on the request thread and raises OnLocalKeyInfo on the respond
        /// thread.
        /// </summary>
        public void GetLocalKeyInfo()
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var args = new LocalKeyInfoEventArgs(this);
                // The view is named by the table's type name, so it lists the columns that
                // SurveySummaryLocalKeyInfosTable holds.
                args.KeyInfos = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(typeof(SurveySummaryLocalKeyInfosTable).Name).ToList<KeyInfoItem>();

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
                // Parses the key info data for this table, filtered by the level and value types
                // the caller gives.
                args.KeyInfoData = KeyInfoData.ParseFromDb(typeof(SurveySummaryLocalKeyInfosTable).Name, level, valueTypes);

                this.BeginInvokeOnRespondThread(() =>
                {
                    OnKeyInfo?.Invoke(this, args);
                });
            });
        }

        /// <summary>
        /// A refresh interval of zero or less turns the timer off; each tick refreshes from the
        /// server.
        /// </summary>
        private void StartSurveyTimer(bool isExecuteNow)
        {
            // The interval comes from the app settings each time, so a change takes effect the
            // next time the timer starts.
            int delayInterval = CoreManager.Instance.AppSettings.RefreshRateInterval;
            if (delayInterval > 0)
            {
                // Detaches the previous work item before a new one replaces it; otherwise the old
                // item's handlers could still run GetDataFunc.
                StopSurveyTimer();
                mTimerWorkItem = new WorkItem<bool>();
                mTimerWorkItem.Arg1 = true;
                mTimerWorkItem.ActionEvent += GetDataFunc;
                mTimerWorkItem.CancelEvent += CancelWorkFunc;

                mSurveyRequestTimer.Start(mTimerWorkItem, delayInterval, isExecuteNow);
            }
        }

        private void SessionModel_OnConnectionStateChanged(object sender, VELSANIA.Core.States.CoreStateChangedEventArgs e)
        {
            // Other states are ignored, so the timer keeps running or stays stopped as it was.
            switch (e.CurrentState.Name)
            {
                case VELSANIA.Core.States.SystemCoreState.Running:
                    // isExecuteNow is true, so a round starts at once on reaching Running instead
                    // of waiting a full interval.
                    StartSurveyTimer(true);
                    break;

                case VELSANIA.Core.States.SystemCoreState.LoggingOff:
                    StopSurveyTimer();
                    break;
            }
        }

        private void StopSurveyTimer()
        {
            // The null check covers a stop before any start.
            if (mTimerWorkItem != null)
            {
                mTimerWorkItem.ActionEvent -= GetDataFunc;
                mTimerWorkItem.CancelEvent -= CancelWorkFunc;
            }
            // The timer is stopped even when no work item was ever created.
            mSurveyRequestTimer.Stop(false);
        }

        private void GetDataFunc(WorkItem work, bool refresh)
        {
            var param = new BackgroundThreadRequestParam();
            // Adds the security access command to the same request as the two data commands that
            // follow.
            VELSANIA.Core.Main.Security.Controller.SecurityAccessController.AddCommand(param);
            param.AddCommand(RefreshType.AllDaysTruncatedDays, "GetSurveySummaryKeyValuesCommand", new GetSurveySummaryKeyValuesCommand());
            // The cameras command is keyed by the table name, the same name the views of chosen
            // columns use.
            param.AddCommand(RefreshType.AllDaysTruncatedDays, "GetCamerasCommand", new GetCamerasCommand(typeof(SurveySummaryLocalKeyInfosTable).Name));
            // Extra carries the refresh flag to GetDataAction, which casts it back to bool, so it
            // must stay a bool.
            param.Extra = refresh;
            // GetDataAction runs the request on the request thread; CancelAction cancels its
            // commands when the request is cancelled.
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(GetDataAction, CancelAction, param);
        }

        /// <summary>
        /// Without refresh only the cached values are read; a cancelled command ends the round
        /// without a data event.
        /// </summary>
        private void GetDataAction(BackgroundThreadRequestParam param)
        {
            // The loading event is raised before any database or server work, so listeners can
            // show progress during the whole round.
            this.BeginInvokeOnRespondThread(() =>
            {
                OnSurveyDataLoading?.Invoke(this);
            });

            // Runs before the table is built, so the table is never built from chosen columns that
            // the key info cache does not know.
            EnsureKeyInfosAvailable();

            bool refresh = (bool)param.Extra;
            if (refresh)
            {
                // Commands run one after another. The first cancelled one ends the round with no
                // timestamp and no OnSurveyData.
                foreach (var command in param.Commands)
                {
                    command.Value.Execute();
                    if (command.Value.Result.IsCancelled)
                    {
                        return;
                    }
                }
            }

            // The timestamp moves only after a refresh in which no command reported an error;
            // rounds that only read from the database leave it as it is.
            if (refresh && !param.HasError())
            {
                mParent.Settings.LastUpdatedSurveySummaryTimestamp = DateTimeOffset.Now;
                mParent.Settings.Update();
            }

            // The table is built even when a command failed, from whatever the database holds;
            // State and ErrData let listeners tell the cases apart.
            var args = new SurveyEventArgs(this);
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();
            args.SurveyTableData = GetSurveyTableData();
            this.BeginInvokeOnRespondThread(() =>
            {
                OnSurveyData?.Invoke(this, args);
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            // Cancels every command in the request.
            param.CancelCommands();
        }

        /// <summary>
        /// Restores the default columns when none of the chosen keys is in a non-empty key info
        /// cache.
        /// </summary>
        private void EnsureKeyInfosAvailable()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            var cachedKeyInfo = db.GetAllItems<KeyInfosCacheTable>();
            // With an empty cache there is nothing to check the chosen columns against, so they
            // are kept as they are.
            if (cachedKeyInfo.Count == 0)
            {
                return;
            }

            var localKeyInfos = db.GetAllItems<SurveySummaryLocalKeyInfosTable>();
            // For example, with chosen keys A and B and a cache holding B and C, B matches and
            // nothing changes. With a cache holding only C, no key matches and the defaults
            // replace A and B. An empty chosen-column table also matches nothing, so it gets the
            // defaults.
            if (!localKeyInfos.Any(lki => cachedKeyInfo.Any(i => i.Id == lki.Key)))
            {
                db.ClearTable<SurveySummaryLocalKeyInfosTable>();
                db.SaveItems(SurveyDatabase.GetDefaultSummaryKeyInfos(), true);
            }
        }

        /// <summary>
        /// One row per location with a read-only cell per chosen column; the camera cell links the
        /// location's cameras, and pens are hidden unless ShowPen is set.
        /// </summary>
        private SurveyDataSet GetSurveyTableData()
        {
            var db = CoreManager.Instance.ServerDb.DbAccess;
            var surveyViews = db.GetView<SurveySummaryView>();
            var keyValuesLocalKeyInfosViews = db.GetView<LocalKeyInfosView>(typeof(SurveySummaryLocalKeyInfosTable).Name);

            // Keyed by column id, so a column listed twice keeps its first entry. These cells act
            // as templates that carry each column's names, category and value type.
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
            // SurveyLocations starts as a new empty list on every build.
            SurveyLocations = new List<SurveyRowData>();

            // All cached cameras are read once; each camera cell then filters them by location.
            var cameras = db.GetAllItems<CamerasCacheTable>();

            foreach (var surveyView in surveyViews)
            {
                // Each view row holds one key value for one location, so several view rows lead to
                // the same row data, which gathers that location's cells.
                var rowData = FindOrGenerateSurveyRowData(rows, surveyView.Origin, surveyView.LocationGuid, surveyView.LocationName, surveyView.LocationFarmName,
                    surveyView.LocationFullName, surveyView.LocationFullParentName, surveyView.LocationParentName, surveyView.LocationType, surveyView.HasAlarm, cells, true);

                // Values whose key is not among the row's cells are left out of the table.
                if (rowData.Cells.ContainsKey(surveyView.KeyInfo))
                {
                    // The column's names and value type come from the template; the value, unit,
                    // icon, color and description come from this view row.
                    var template = (SurveyCellData)cells[surveyView.KeyInfo];
                    var cell = new SurveyCellData
                    {
                        Guid = surveyView.Guid,
                        KeyInfoName = template.KeyInfoName,
                        KeyInfoCategory = template.KeyInfoCategory,
                        KeyInfoDisplayName = template.KeyInfoDisplayName,
                        KeyInfoDisplayCategory = template.KeyInfoDisplayCategory,
                        KeyInfoValueType = template.KeyInfoValueType,
                        Value = surveyView.Value,
                        Unit = surveyView.Unit,
                        Text = surveyView.Value,
                        Icon = surveyView.Icon,
                        Color = surveyView.Color,
                        Description = surveyView.Description,
                        ReadOnly = true,
                    };

                    // In the camera column, the cell gets one hyperlink for each cached camera
                    // whose LocationId matches the row's location.
                    if (surveyView.KeyInfo == "CameraCategory/Camera")
                    {
                        foreach (var locationCamera in cameras.Where(c => c.LocationId == rowData.LocationId))
                        {
                            cell.HyperLinks.Add(new SurveyKeyValuesHyperLinkData
                            {
                                Name = locationCamera.Name,
                                Description = locationCamera.Description,
                                Uri = locationCamera.Uri,
                            });
                        }
                    }

                    // Replaces the template cell; a later view row with the same location and key
                    // overwrites this one.
                    rowData.Cells[surveyView.KeyInfo] = cell;
                }
            }

            // Pen rows stay in the data set and are only marked not visible, so showing them again
            // needs no reload.
            if (!mParent.Settings.ShowPen)
            {
                foreach (var row in rows.Where(r => r.LocationType == "Pen"))
                {
                    row.Visible = false;
                }
            }

            var surveyDataSet = new SurveyDataSet();
            surveyDataSet.Rows = rows;
            return surveyDataSet;
        }
        #endregion
    }
}
