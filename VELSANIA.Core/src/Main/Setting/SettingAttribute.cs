using System;

namespace VELSANIA.Core.Main.Setting
{
    /// <summary>Marks a stored setting property and gives its default value as text.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SettingAttribute : Attribute
    {
        public string DefaultValue { get; set; }
    }

    public class SettingEventArgs : EventArgs
    {
        public SettingEventArgs(object sender, string changedSetting)
        {
            Sender = sender;
            ChangedSetting = changedSetting;
        }

        public object Sender { get; private set; }

        /// <summary>The name of the changed setting (its property name).</summary>
        public string ChangedSetting { get; private set; }
    }
}
