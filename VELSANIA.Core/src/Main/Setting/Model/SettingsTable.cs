using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Setting.Model
{
    /// <summary>A key/value settings row; one table per settings class.</summary>
    public abstract class SettingsTable : BaseTable, ISettings
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string KeyField { get; set; }

        public string Value { get; set; }

        [Ignore]
        public object UserState { get; set; }
    }

    /// <summary>The app's settings, in the app database.</summary>
    public class ApplicationSettingsTable : SettingsTable
    {
    }

    /// <summary>The settings of the connected server, in the server database.</summary>
    public class ServerSettingsTable : SettingsTable
    {
    }
}
