using Common.Plugins;
using VELSANIA.Plugins.Layer.Core;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Core.States;
using Xunit;

namespace VELSANIA.Tests
{
    public class LayerTests
    {
        private static void ConnectTo(TestServer server)
        {
            using (var states = new StateRecorder(VELSANIA.Core.CoreManager.Instance.Machine))
            {
                VELSANIA.Core.CoreManager.Instance.Machine.Connect(server.Uri, "farmer", "farm123");
                states.WaitFor(SystemCoreState.Connected);
            }
        }

        [Fact]
        public void HostCreatesLayerPluginWithItsTablesAndAnswersItsSupportedState()
        {
            var core = TestCore.Start();
            var plugin = core.PluginHost.GetLayerPlugin();
            Assert.Equal(1, core.ServerDb.DbAccess.GetTableVersion<LayerKeyValuesCacheTable>());
            Assert.Equal(2, core.ServerDb.DbAccess.GetTableVersion<LayerUpdateTimestampTable>());

            using (var server = new TestServer(data => data["apiVersion"] = "2.0"))
            {
                ConnectTo(server);
                Assert.Equal(PluginSupportedState.APINotSupported, plugin.GetPluginSupportedState());
            }
            using (var server = new TestServer(data => data["plugins"][0]["features"] = new Newtonsoft.Json.Linq.JArray()))
            {
                ConnectTo(server);
                Assert.Equal(PluginSupportedState.SERVER_PLUGIN_NOT_AVAILABLE, plugin.GetPluginSupportedState());
            }
            using (var server = new TestServer(data => data["plugins"][1]["version"] = "3.0"))
            {
                ConnectTo(server);
                Assert.Equal(PluginSupportedState.ServerIncompatibleVersion, plugin.GetPluginSupportedState());
            }
            using (var server = new TestServer())
            {
                ConnectTo(server);
                Assert.Equal(PluginSupportedState.FullySupported, plugin.GetPluginSupportedState());
                Assert.Equal(PluginSupportedState.FullySupported, plugin.SupportedState);
            }
        }
    }
}
