using System;
using System.Linq;
using VELSANIA.Core.Database;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Core.Main.Setting
{
    /// <summary>
    /// A settings object whose [Setting] properties are stored, one row each, in a table of its
    /// database.
    /// </summary>
    public abstract class BaseSetting
    {
        protected BaseSQLiteDbAccess mDbAccess;

        protected BaseSetting(BaseSQLiteDbAccess dbAccess)
        {
            mDbAccess = dbAccess;
        }

        public SettingAttributeHelper SettingAttributeHelper { get; set; }

        /// <summary>
        /// Creates the table if needed, and a row with the default value for each setting of
        /// TEnum that has none yet.
        /// </summary>
        protected void InitializeProperties<TTable, TEnum>() where TTable : ISettings, IUpgradableTable, new() where TEnum : struct, Enum
        {
            mDbAccess.InitializeOrUpgrade<TTable>();
            var keys = mDbAccess.GetAllItems<TTable>().Select(r => r.KeyField).ToList();
            foreach (var type in Enum.GetValues<TEnum>())
            {
                var name = type.ToString();
                if (!keys.Contains(name) && SettingAttributeHelper.HasSetting(name))
                {
                    mDbAccess.Insert(new TTable { KeyField = name, Value = SettingAttributeHelper.GetDefaultValue(name), UserState = type });
                }
            }
        }
    }
}
