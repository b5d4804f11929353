/*
 * Holds the Layer plugin's user settings as properties backed by LayerSettingsTable rows in the
 * app database. One static instance is created with the app database access. Initialize must run
 * before Update or Reset, because it creates the SettingAttributeHelper they use. Update writes
 * back only rows whose stored value differs and raises OnSettingChanged on the respond thread for
 * each of them.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting;
using VELSANIA.Core.Main;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Core.Helpers;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
  /// <summary>Layer setting class</summary>
  public class LayerSetting : BaseSetting, IRequestRespond
  {
    #region Event
    /// <summary>Setting changed event</summary>
    public event Action<object, SettingEventArgs> OnSettingChanged;
    #endregion

    #region Fields

    /// <summary>
    /// The initializer runs when the type is first used, so CoreManager's AppDb must be ready by
    /// then.
    /// </summary>
    private static LayerSetting sInstance = new LayerSetting(CoreManager.Instance.AppDb.DbAccess);
    private bool mIsInitialized;

    #endregion

    #region Properties

    /// <summary>Get LayerSetting instance</summary>
    public static LayerSetting Instance
    {
      get { return sInstance; }
    }

    /// <summary>Get or set if Advanced Key Info settings should be displayed</summary>
    [Setting(DefaultValue = "true")]
    public bool ShowAdvancedKeyInfo { get; set; }

    /// <summary>Get or set if pen should be displayed</summary>
    [Setting(DefaultValue = "false")]
    public bool ShowPen { get; set; }

    #endregion

    #region Constructors
    /// <summary>Constructs new instance of LayerSetting</summary>
    /// <param name="dbAccess">Database access to use</param>
    public LayerSetting(BaseSQLiteDbAccess dbAccess) : base(dbAccess)
    {
    }
    #endregion

    #region Main Methods

    /// <summary>Initializes the settings</summary>
    public void Initialize()
    {
      if (mIsInitialized)
        return;
      // The flag is set before any loading work, so a second call returns even if the first one
      // threw partway through.
      mIsInitialized = true;
      SettingAttributeHelper = new SettingAttributeHelper();
      SettingAttributeHelper.Initialize(this);

      InitializeProperties<LayerSettingsTable, LayerSettingType>();

      var settings = mDbAccess.GetAllItems<LayerSettingsTable>();
      SettingAttributeHelper.FillData(settings);
    }

    /// <summary>Update settings in th edatabase</summary>
    public void Update()
    {
      var results = SettingAttributeHelper.GenerateData<LayerSettingsTable, LayerSettingType>();
      foreach (var result in results)
      {
        var oldRow = mDbAccess.Find<LayerSettingsTable>(result.Id);
        // A setting with no stored row is neither inserted nor announced, and an unchanged value
        // causes no write and no event.
        if (oldRow != null && oldRow.Value != result.Value)
        {
          mDbAccess.Update(result);

          // UserState carries the LayerSettingType, and its name is the setting name that
          // listeners receive.
          SettingEventArgs args = new SettingEventArgs(this, ((LayerSettingType)result.UserState).ToString());

          this.BeginInvokeOnRespondThread(()=>
          {
            if (OnSettingChanged != null)
              OnSettingChanged(this, args);
          });
        }
      }
    }

    /// <summary>Reset all settings</summary>
    public void Reset()
    {
      // These values match the DefaultValue attributes above, and Update then persists only those
      // that differ from the stored rows.
      ShowAdvancedKeyInfo = true;
      ShowPen = false;
      Update();
    }

    #endregion
  }
}
