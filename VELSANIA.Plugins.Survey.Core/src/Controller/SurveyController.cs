/*
 * Top-level survey entry point. It creates and initializes the persisted settings first, then the
 * summary and detail controllers. Those controllers get this instance as their parent and reach
 * the settings and each other through it.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveyController
    {
        #region properties
        public SurveySummaryController Summary { get; private set; }

        public SurveyDetailController Detail { get; private set; }

        public SurveySetting Settings { get; private set; }

        #endregion

        #region constructors
        public SurveyController()
        {
            Settings = new SurveySetting(CoreManager.Instance.AppDb.DbAccess);
            Settings.Initialize();

            Summary = new SurveySummaryController(this);
            Detail = new SurveyDetailController(this);
        }
        #endregion

        #region methods
        /// <summary>
        /// Clears the data of both controllers, then resets the settings to their defaults and
        /// saves them.
        /// </summary>
        public void ClearAll()
        {
            Summary.ClearAll();
            Detail.ClearAll();
            Settings.Reset();
        }
        #endregion
    }
}
