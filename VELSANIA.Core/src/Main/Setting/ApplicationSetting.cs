using System;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Main.Setting
{
    /// <summary>
    /// Settings stored as rows of TTable, one per TEnum member that names a [Setting] property;
    /// Update writes the changed ones and raises OnSettingChanged for each on the respond thread.
    /// </summary>
    public abstract class StoredSetting<TTable, TEnum> : BaseSetting, IRequestRespond
        where TTable : SettingsTable, new() where TEnum : struct, Enum
    {
        public event Action<object, SettingEventArgs> OnSettingChanged;

        protected StoredSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
            SettingAttributeHelper = new SettingAttributeHelper();
            SettingAttributeHelper.Initialize(this);
            InitializeProperties<TTable, TEnum>();
            SettingAttributeHelper.FillData(mDbAccess.GetAllItems<TTable>());
        }

        public void Update()
        {
            foreach (var row in SettingAttributeHelper.GenerateData<TTable, TEnum>())
            {
                var oldRow = mDbAccess.Find<TTable>(row.Id);
                if (oldRow != null && oldRow.Value != row.Value)
                {
                    mDbAccess.Update(row);
                    var args = new SettingEventArgs(this, row.KeyField);
                    this.BeginInvokeOnRespondThread(() => OnSettingChanged?.Invoke(this, args));
                }
            }
        }

        /// <summary>Sets the named settings (all when none are named) back to their default values and stores them.</summary>
        public void Reset(params string[] names)
        {
            foreach (var type in Enum.GetValues<TEnum>())
            {
                var property = GetType().GetProperty(type.ToString());
                if (names.Length == 0 || names.Contains(property.Name))
                {
                    property.SetValue(this, SettingAttributeHelper.FromText(property.PropertyType, SettingAttributeHelper.GetDefaultValue(property.Name)));
                }
            }
            Update();
        }
    }

    public enum ApplicationSettingType
    {
        DeviceId,
        SelectedLocale,
        RefreshRateInterval,
        PingRateInterval,
        ResponseTimeout,
        AutoLogoutRate,
        SelectedServerProfileId,
        IsLoggedIn,
        SavedServerUri,
        SavedUser,
        SavedPassword
    }

    /// <summary>The app's settings (times in milliseconds).</summary>
    public class ApplicationSetting : StoredSetting<ApplicationSettingsTable, ApplicationSettingType>
    {
        public ApplicationSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }

        [Setting(DefaultValue = "")]
        public string DeviceId { get; set; }

        [Setting(DefaultValue = "en")]
        public string SelectedLocale { get; set; }

        /// <summary>How often screens fetch their data; 0 is manual refresh only.</summary>
        [Setting(DefaultValue = "60000")]
        public int RefreshRateInterval { get; set; }

        /// <summary>How often the connection to the server is checked.</summary>
        [Setting(DefaultValue = "10000")]
        public int PingRateInterval { get; set; }

        [Setting(DefaultValue = "120000")]
        public int ResponseTimeout { get; set; }

        /// <summary>Inactivity before the automatic logout; -1 is never.</summary>
        [Setting(DefaultValue = "-1")]
        public int AutoLogoutRate { get; set; }

        [Setting(DefaultValue = "-1")]
        public int SelectedServerProfileId { get; set; }

        [Setting(DefaultValue = "false")]
        public bool IsLoggedIn { get; set; }

        [Setting(DefaultValue = "")]
        public string SavedServerUri { get; set; }

        [Setting(DefaultValue = "")]
        public string SavedUser { get; set; }

        [Setting(DefaultValue = "")]
        public string SavedPassword { get; set; }
    }

    public enum ServerSettingType
    {
        ServerName,
        ReadOnly,
        PushRegistrationToken
    }

    /// <summary>The settings of the connected server.</summary>
    public class ServerSetting : StoredSetting<ServerSettingsTable, ServerSettingType>
    {
        public ServerSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
        {
        }

        [Setting(DefaultValue = "")]
        public string ServerName { get; set; }

        /// <summary>Whether the signed-in user may only read.</summary>
        [Setting(DefaultValue = "false")]
        public bool ReadOnly { get; set; }

        [Setting(DefaultValue = "")]
        public string PushRegistrationToken { get; set; }
    }
}
