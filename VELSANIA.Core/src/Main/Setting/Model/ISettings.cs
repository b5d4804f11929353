namespace VELSANIA.Core.Main.Setting.Model
{
    /// <summary>One stored setting: its key, its value as text, and the setting type in memory.</summary>
    public interface ISettings
    {
        int? Id { get; set; }

        string KeyField { get; set; }

        string Value { get; set; }

        object UserState { get; set; }
    }
}
