/*
 * Defines the plugin contract. IPlugin carries the lifecycle calls a PluginsHost makes, and
 * IUIPlugin adds menu display data, wizard steps and notification texts. BasePlugin gives every
 * IPlugin call an empty default. PluginAttribute marks plugin classes, PluginSupportedState says
 * how far a plugin can run, and PluginClearReason tells a plugin why its data is cleared.
 */
namespace Common.Plugins
{
    /// <summary>
    /// A plugin that the <see cref="PluginsHost"/> creates from its [Plugin] attribute and runs
    /// through its lifecycle.
    /// </summary>
    public interface IPlugin
    {
        string Name { get; set; }

        string Category { get; set; }

        PluginSupportedState SupportedState { get; set; }

        void OnCreated(PluginsHost host, object userParam, bool toInitialize);

        void OnDestroyed(PluginsHost host);

        void OnReset(PluginsHost host);

        void OnClearData(PluginsHost host, PluginClearReason reason);

        void OnPreparePreload(PluginsHost host);

        PluginSupportedState GetPluginSupportedState();

        void UpdateLocale(string locale);
    }

    /// <summary>
    /// A plugin with screens: it shows in the left menu and is opened with Invoke.
    /// </summary>
    public interface IUIPlugin : IPlugin
    {
        string DisplayCategory { get; }

        string DisplayName { get; }

        string DisplayIconPath { get; }

        string DisplayCategoryIconPath { get; }

        string DisabledDisplayIconPath { get; }

        bool IsVisible { get; }

        bool HasWizard { get; }

        int WizardPageCount { get; }

        IPlugin CorePlugin { get; }

        void Invoke(PluginsHost host, object param);

        void OnWizardStarts(PluginsHost host, PluginsHost.WizardInfo info, global::System.Action startPrevious, global::System.Action startNext, global::System.Action exit, object param);

        string GetNotificationTitle(int titleEnum, string param);

        string GetNotificationDescription(int descriptionEnum, string param);

        void Preload(PluginsHost host);
    }

    /// <summary>
    /// Every member is virtual and the lifecycle methods do nothing, so a derived plugin overrides
    /// only the calls it handles; the three properties are plain storage.
    /// </summary>
    public abstract class BasePlugin : IPlugin
    {
        protected BasePlugin()
        {
        }

        public virtual string Name { get; set; }

        public virtual string Category { get; set; }

        public virtual PluginSupportedState SupportedState { get; set; }

        public virtual void OnCreated(PluginsHost host, object userParam, bool toInitialize)
        {
        }

        public virtual void OnDestroyed(PluginsHost host)
        {
        }

        public virtual void OnReset(PluginsHost host)
        {
        }

        public virtual void OnClearData(PluginsHost host, PluginClearReason reason)
        {
        }

        public virtual void OnPreparePreload(PluginsHost host)
        {
        }

        /// <summary>
        /// Returns FullySupported whatever the SupportedState property holds, since the base class
        /// does not read it.
        /// </summary>
        public virtual PluginSupportedState GetPluginSupportedState()
        {
            return PluginSupportedState.FullySupported;
        }

        public virtual void UpdateLocale(string locale)
        {
        }
    }

    /// <summary>
    /// Only classes can carry the attribute, and with the attribute's default settings a class
    /// carries at most one.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class)]
    public class PluginAttribute : global::System.Attribute
    {
        public string Name { get; set; }

        public string CategoryName { get; set; }
    }

    public enum PluginSupportedState
    {
        FullySupported,
        APINotSupported,
        SERVER_PLUGIN_NOT_AVAILABLE,
        ServerIncompatibleVersion,
        UnSupported_GuestUser,
        ANDROID_ONLY,
        IOS_AND_ANDROID
    }

    /// <summary>
    /// Machine passes Logout when the user logs out, and UserSwitch when Connect targets another
    /// address or user while a session is connected.
    /// </summary>
    public enum PluginClearReason
    {
        Logout,
        UserSwitch,
        Reset
    }
}
