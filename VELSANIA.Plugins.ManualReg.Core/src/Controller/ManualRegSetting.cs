/*
 * Holds the ManualReg user settings as attributed properties backed by ManualRegSettingsTable in
 * the app database. Initialize runs once: it registers the properties and loads the stored values
 * into them. Update writes back each property whose value differs from its stored row, and raises
 * OnSettingChanged for each one on the respond thread. Reset restores the defaults and then calls
 * Update.
 */
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.Setting.Model;
using VELSANIA.Plugins.ManualReg.Core.Model;
using System;

namespace VELSANIA.Plugins.ManualReg.Core.Controller
{
    public class ManualRegSetting : BaseSetting, IRequestRespond
    {
        public static ManualRegSetting Instance
        {
            get { return sInstance; }
        }

        /// <summary>
        /// Created when the type is first used, so CoreManager.Instance.AppDb must already be
        /// available at that point.
        /// </summary>
        static ManualRegSetting sInstance = new ManualRegSetting(CoreManager.Instance.AppDb.DbAccess);

        public event Action<object, SettingEventArgs> OnSettingChanged;

        bool mIsInitialized;

        #region USER SETTING
        [Setting(DefaultValue = "true")]
        public bool ShowAdvancedKeyInfo { get; set; }

        [Setting(DefaultValue = "false")]
        public bool ShowPen { get; set; }

        #endregion

        #region Constructors
        public ManualRegSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }

        #endregion

        #region Methods
        public void Initialize()
        {
            if (mIsInitialized)
                return;
            mIsInitialized = true;

            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);

            InitializeProperties<ManualRegSettingsTable, ManualRegSettingType>();

            var dbItems = mDbAccess.GetAllItems<ManualRegSettingsTable>();
            SettingAttributeHelper.FillData(dbItems);
        }

        /// <summary>
        /// Initialize must have run first, because this uses the SettingAttributeHelper created
        /// there. A setting with no stored row is neither inserted nor reported.
        /// </summary>
        public void Update()
        {
            var settingDbItems = SettingAttributeHelper.GenerateData<ManualRegSettingsTable, ManualRegSettingType>();
            foreach (var item in settingDbItems)
            {
                var currentData = mDbAccess.Find<ManualRegSettingsTable>(item.Id);

                if (currentData != null)
                {
                    if (currentData.Value != item.Value)
                    {
                        mDbAccess.Update(item);
                        // The setting name comes from UserState, which must hold a
                        // ManualRegSettingType.
                        SettingEventArgs args = new SettingEventArgs(this, ((ManualRegSettingType)item.UserState).ToString());
                        this.BeginInvokeOnRespondThread(() =>
                        {
                            if (OnSettingChanged != null)
                                OnSettingChanged(this, args);
                        });
                    }
                }
            }
        }

        public void Reset()
        {
            // These values match the DefaultValue attributes above; only values that differ from
            // the stored ones raise events.
            ShowAdvancedKeyInfo = true;
            ShowPen = false;

            Update();
        }
        #endregion
    }
}
