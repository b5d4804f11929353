/*
 * Fetches the layer plugin from a host by the "LayerCore" name given in its Plugin attribute; the
 * cast fails if another plugin type is registered under that name.
 */
using DAL=VELSANIA.Core.CoreManager;
using VELSANIA.Core;
using VELSANIA.Core.Plugins;
using Common.Plugins;
using VELSANIA.Plugins.Layer.Core.Database;
using VELSANIA.Plugins.Layer.Core.Controller;

namespace VELSANIA.Plugins.Layer.Core
{
    public static class LayerPluginExt
    {
        public static LayerPlugin GetLayerPlugin(this PluginsHost host)
        {
            return (LayerPlugin)host.Plugins["LayerCore"];
        }
    }
}
