/*
 * Holds the service access settings as a process-wide singleton stored in the app database;
 * UseMirrorAccess is the only setting so far. Initialize must run before Update: it sets up the
 * attribute helper, prepares the properties for the table and enum types, and loads the saved rows
 * into the properties. Update writes back each changed value and raises OnSettingChanged for it on
 * the respond thread. Reset restores the default and saves it.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.States;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.Plugins.ServiceAccess.Core.Parser;
using Common.Data;
using Common.System;
using Common.Util;
using System.Collections.Generic;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    #region Defines
    /// <summary>
    /// Defines the all setting types
    /// </summary>
    public enum ServiceAccessSettingType
    {
        // Service Access
        UseMirrorAccess
    }

    #endregion

    public class ServiceAccessSetting : BaseSetting, IRequestRespond
    {
        #region Singleton
        /// <summary>
        /// Built when the type is initialized, so CoreManager.Instance.AppDb must be ready before
        /// Instance is first used.
        /// </summary>
        private static ServiceAccessSetting sInstance = new ServiceAccessSetting(CoreManager.Instance.AppDb.DbAccess);
        public static ServiceAccessSetting Instance { get { return sInstance; } }
        #endregion

        #region Variables
        /// <summary>
        /// Makes Initialize run only once; there is no lock around the check.
        /// </summary>
        private bool mIsInitialized = false;
        #endregion

        #region Constructors and Destructors
        public ServiceAccessSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }
        #endregion

        #region Events
        // Raise when a value of a setting has been changed
        public event Action<object, SettingEventArgs> OnSettingChanged;
        #endregion

        #region Setting Properties

        // Service Access
        [SettingAttribute(DefaultValue="false")]
        public bool UseMirrorAccess { get; set; }
        #endregion

        #region Initialization
        public void Initialize()
        {
            if (mIsInitialized) return;
            mIsInitialized = true;

            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);
            InitializeProperties<ServiceAccessSettingsTable, ServiceAccessSettingType>();

            IEnumerable<ServiceAccessSettingsTable> savedValue = mDbAccess.GetAllItems<ServiceAccessSettingsTable>();
            SettingAttributeHelper.FillData(savedValue);
        }

        #endregion

        #region Save class properties to server setting instance
        public void Update()
        {
            // GenerateData builds one row per setting from the current property values.
            List<ServiceAccessSettingsTable> values = SettingAttributeHelper.GenerateData<ServiceAccessSettingsTable, ServiceAccessSettingType>();
            foreach (ServiceAccessSettingsTable each in values)
            {
                // Must find the existing one
                ServiceAccessSettingsTable temp = mDbAccess.Find<ServiceAccessSettingsTable>(each.Id);
                // Only an existing setting whose value changed is saved
                if (temp == null || temp.Value == each.Value)
                {
                    continue;
                }
                // Only rows already in the table are updated; a setting with no saved row is
                // skipped, not inserted.
                mDbAccess.Update(each);

                // Native app need to know about this change
                SettingEventArgs arg = new SettingEventArgs(this, ((ServiceAccessSettingType)each.UserState).ToString());
                // A new arg is made for each changed setting, so each queued callback reports its
                // own setting name, such as "UseMirrorAccess".
                this.BeginInvokeOnRespondThread(() =>
                        {
                            if (OnSettingChanged != null)
                            {
                                OnSettingChanged(this, arg);
                            }
                        });
            }
        }
        #endregion

        #region Reset
        /// <summary>
        /// Because Update saves only changes, OnSettingChanged fires here only if the saved value
        /// was true.
        /// </summary>
        public void Reset()
        {
            UseMirrorAccess = false;

            Update();
        }
        #endregion
    }
}
