using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Common.Plugins
{
    /// <summary>
    /// Finds the [Plugin] classes of the application's assemblies, keeps each under its
    /// attribute's Name and runs their lifecycle.
    /// </summary>
    public class PluginsHost
    {
        public class WizardInfo
        {
            /// <summary>The global page the user comes from (0 at the start).</summary>
            public int FromPage { get; set; }

            /// <summary>The 1-based global index of the plugin's first wizard page.</summary>
            public int FirstWizardPage { get; set; }

            public int TotalPagesCount { get; set; }
        }

        public event Action WizardCompleted;

        public IDictionary<string, IPlugin> Plugins { get; private set; }

        /// <summary>
        /// Creates one instance of each [Plugin] class found in the loaded assemblies and in the
        /// assemblies of the application folder whose file name starts with assemblyPrefix.
        /// </summary>
        public PluginsHost(string assemblyPrefix)
        {
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, assemblyPrefix + "*.dll"))
            {
                var name = AssemblyName.GetAssemblyName(file);
                if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == name.Name))
                {
                    Assembly.Load(name);
                }
            }
            Plugins = new Dictionary<string, IPlugin>();
            var types = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetName().Name.StartsWith(assemblyPrefix))
                .OrderBy(a => a.GetName().Name)
                .SelectMany(a => a.GetTypes());
            foreach (var type in types)
            {
                var attribute = type.GetCustomAttribute<PluginAttribute>();
                if (attribute != null && !type.IsAbstract && typeof(IPlugin).IsAssignableFrom(type))
                {
                    var plugin = (IPlugin)Activator.CreateInstance(type);
                    plugin.Name = attribute.Name;
                    plugin.Category = attribute.CategoryName;
                    Plugins[attribute.Name] = plugin;
                }
            }
        }

        public void Create(object userParam, bool toInitialize)
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.OnCreated(this, userParam, toInitialize);
            }
        }

        public void Destroy()
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.OnDestroyed(this);
            }
        }

        public void Reset()
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.OnReset(this);
            }
        }

        public void ClearData(PluginClearReason reason)
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.OnClearData(this, reason);
            }
        }

        /// <summary>
        /// Asks each plugin whether the connected server supports it, then lets the supported
        /// ones prepare and preload their data.
        /// </summary>
        public void Preload()
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.SupportedState = plugin.GetPluginSupportedState();
            }
            foreach (var plugin in Plugins.Values.Where(p => p.SupportedState == PluginSupportedState.FullySupported).ToList())
            {
                plugin.OnPreparePreload(this);
                (plugin as IUIPlugin)?.Preload(this);
            }
        }

        public void UpdateLocale(string locale)
        {
            foreach (var plugin in Plugins.Values.ToList())
            {
                plugin.UpdateLocale(locale);
            }
        }

        /// <summary>
        /// Whether the plugin is in the application and supported by the server; null when it is
        /// not in the application.
        /// </summary>
        public bool? IsSupportedPlugin(string name)
        {
            IPlugin plugin;
            if (!Plugins.TryGetValue(name, out plugin))
            {
                return null;
            }
            return plugin.GetPluginSupportedState() == PluginSupportedState.FullySupported;
        }

        public IEnumerable<IUIPlugin> GetUIPlugins()
        {
            return Plugins.Values.OfType<IUIPlugin>()
                .Where(p => p.IsVisible && p.SupportedState == PluginSupportedState.FullySupported);
        }

        public IUIPlugin GetFirstUIPlugin()
        {
            return GetUIPlugins().FirstOrDefault();
        }
    }
}
