/*
 * Event arguments for OnSurveyData, carrying the built table along with the state and error data
 * that the detail controller sets.
 */
using VELSANIA.Core;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveyEventArgs: BaseEventArgs
    {

        #region Constructor
        public SurveyEventArgs(object userState)
            : base(userState)
        {
        }
        #endregion

        #region Properties

        public SurveyDataSet SurveyTableData { get; internal set; }

        #endregion
    }
}
