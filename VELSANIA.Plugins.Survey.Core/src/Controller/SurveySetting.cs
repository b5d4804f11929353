/*
 * Survey settings stored in SurveySettingsTable of the given database, with one record per
 * property marked with Setting. Initialize must run before Update or Reset. It creates the
 * attribute helper, calls InitializeProperties for the table and setting type, and loads all
 * stored records into the properties. Update writes back only values that differ from their stored
 * record, and it raises OnSettingChanged on the respond thread once for each one.
 */
using System;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Plugins.Survey.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class SurveySetting : BaseSetting, IRequestRespond
    {
        #region Event handler
        /// <summary>
        /// Raised when the value of a setting changed in the background
        /// </summary>
        public event Action<object, SettingEventArgs> OnSettingChanged;
        #endregion

        #region Constructor
        public SurveySetting(BaseSQLiteDbAccess dbAccess)
            : base(dbAccess)
        {
        }
        #endregion

        #region SettingProperty
        [Setting(DefaultValue = "")]
        public DateTimeOffset LastUpdatedSurveySummaryTimestamp { get; set; }

        [Setting(DefaultValue = "")]
        public DateTimeOffset LastUpdatedSurveyDetailTimestamp { get; set; }

        [Setting(DefaultValue = "false")]
        public bool ShowPen { get; set; }
        #endregion

        #region Methods
        public void Initialize()
        {
            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);
            InitializeProperties<SurveySettingsTable, SurveySettingType>();
            var surveyDataCollection = mDbAccess.GetAllItems<SurveySettingsTable>();
            SettingAttributeHelper.FillData(surveyDataCollection);
        }

        /// <summary>
        /// Only save the setting that has changed
        /// </summary>
        public void Update()
        {
            var dataCollection = SettingAttributeHelper.GenerateData<SurveySettingsTable, SurveySettingType>();
            foreach (var data in dataCollection)
            {
                var item = mDbAccess.Find<SurveySettingsTable>(data.Id);
                // Settings whose record is not found are skipped, so Update never inserts a
                // missing record.
                if (item != null && item.Value != data.Value)
                {
                    mDbAccess.Update(data);
                    var eventArgs = new SettingEventArgs(this, ((SurveySettingType)data.UserState).ToString());
                    this.BeginInvokeOnRespondThread(() =>
                    {
                        OnSettingChanged?.Invoke(this, eventArgs);
                    });
                }
            }
        }

        /// <summary>
        /// Reset the setting to its default value
        /// </summary>
        public void Reset()
        {
            // Sets the properties in memory; the Update call then saves and signals only those
            // that differ from storage.
            LastUpdatedSurveyDetailTimestamp = DateTimeOffset.MinValue;
            LastUpdatedSurveySummaryTimestamp = DateTimeOffset.MinValue;
            ShowPen = false;
            Update();
        }
        #endregion
    }
}
