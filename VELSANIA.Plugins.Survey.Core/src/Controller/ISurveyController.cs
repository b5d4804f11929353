/*
 * Declares what a survey controller offers: a list of survey rows, data and loading events, and
 * calls to poll, fetch, clear and cancel. SurveySettingType names three survey settings.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core.Main.Session.Model;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public interface ISurveyController
    {
        List<SurveyRowData> SurveyLocations { get; set; }
        event Action<object, SurveyEventArgs> OnSurveyData;
        event Action<object> OnSurveyDataLoading;

        void ClearAll();
        void StartDataPoll();
        void StopDataPoll();
        void GetData(bool refresh);
        void CancelRequests();
    }

    public enum SurveySettingType
    {
        LastUpdatedSurveySummaryTimestamp,

        LastUpdatedSurveyDetailTimestamp,

        ShowPen,
    }
}
