/*
 * Shared base for the survey controllers. It keeps a list of locations and turns location data
 * into key-value rows. Subclasses call FindOrGenerateSurveyRowData once per source record while
 * filling one row list, so each LocationId becomes a single row whose cells start as a copy of a
 * shared template. CancelWorkFunc is used as a timer work item's cancel handler and cancels the
 * requests carried in its state.
 */
using Common.System;
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Survey.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public abstract class SurveyBase
    {
        /// <summary>
        /// Holds clones of rows created with addToSurveyLocation set. Other controllers read it, as
        /// the detail controller does with the summary's list.
        /// </summary>
        public List<SurveyRowData> SurveyLocations { get; set; }

        protected readonly string mType = "Type";
        protected readonly string mCompleteEvent = "CompleteEvent";
        protected readonly string mCancelHandler = "CancelHandler";

        public SurveyBase()
        {
            SurveyLocations = new List<SurveyRowData>();
        }

        public void ClearAll()
        {
            if (SurveyLocations.Count > 0)
            {
                SurveyLocations.Clear();
            }

            var keyValues = new KeyValuesController();
            keyValues.ClearAll();
        }

        /// <summary>
        /// Passes false for addToSurveyLocation, so rows copied from another controller's location
        /// list are not recorded again in this controller's SurveyLocations.
        /// </summary>
        protected SurveyRowData FindOrGenerateSurveyRowData(List<IKeyValuesRowData> existingRows, SurveyRowData surveyRowData, Dictionary<string, IKeyValuesCellData> cells)
        {
            return FindOrGenerateSurveyRowData(existingRows, surveyRowData.Origin, surveyRowData.LocationId, surveyRowData.LocationName, surveyRowData.LocationFarmName,
                surveyRowData.LocationFullName, surveyRowData.LocationFullParentName, surveyRowData.LocationParentName, surveyRowData.LocationType, surveyRowData.HasAlarm, cells, false);
        }

        protected SurveyRowData FindOrGenerateSurveyRowData(List<IKeyValuesRowData> existingRows, string origin, string locationId, string locationName, string locationFarmName,
                   string locationFullName, string locationFullParentName, string locationParentName, string locationType, bool hasAlarm, Dictionary<string, IKeyValuesCellData> cells,
                   bool addToSurveyLocation)
        {
            // The first row with a matching LocationId is returned unchanged, and the other
            // arguments and cells are ignored for it. A new row takes its LocationType from the
            // name when the type is "ClimateZone": type "ClimateZone" with name "Zone 1" gives
            // LocationType "Zone 1".
            IKeyValuesRowData rowData = existingRows.FirstOrDefault(r => r.LocationId == locationId);
            if (rowData == null)
            {
                rowData = new SurveyRowData
                {
                    Origin = origin,
                    LocationId = locationId,
                    LocationName = locationName,
                    LocationFarmName = locationFarmName,
                    LocationFullName = locationFullName,
                    LocationFullParentName = locationFullParentName,
                    LocationParentName = locationParentName,
                    LocationType = locationType == "ClimateZone" ? locationName : locationType,
                    HasAlarm = hasAlarm,
                };

                if (addToSurveyLocation)
                {
                    // The clone is taken before Cells is assigned below.
                    SurveyLocations.Add((SurveyRowData)rowData.Clone());
                }

                // Each row gets a new dictionary, so setting a cell in one row does not change the
                // template or other rows. The cell objects stay shared until they are replaced.
                rowData.Cells = new Dictionary<string, IKeyValuesCellData>(cells);
                if (rowData.Cells.ContainsKey("Location"))
                {
                    rowData.Cells["Location"] = new SurveyCellData { Text = locationName };
                }

                existingRows.Add(rowData);
            }

            return (SurveyRowData)rowData;
        }

        /// <summary>
        /// A null state is ignored. Otherwise the state must be an AsyncUserState&lt;string&gt;,
        /// and every request in its RespondCollection is cancelled through the machine.
        /// </summary>
        protected void CancelWorkFunc(Object obj)
        {
            if (obj == null)
            {
                return;
            }

            var workData = (AsyncUserState<string>)obj;
            foreach (var respond in workData.RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(respond);
            }
        }
    }
}
