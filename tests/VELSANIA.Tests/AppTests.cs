using System;
using System.IO;
using Android.App;
using VELSANIA.Core;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>Starts the app as the Android host does: its Application, then its MainLauncher activity.</summary>
    public static class TestApp
    {
        public static string Start()
        {
            CoreManager.Instance.DataFolder = TestCore.DataFolder;
            AndroidHost.SetFilesFolder(TestCore.DataFolder);
            AndroidHost.RegisterResources(typeof(Resource), Path.Combine(AppContext.BaseDirectory, "Resources"));
            AndroidHost.StartApplication();
            AndroidHost.StartActivity();
            return AndroidHost.DumpScreen();
        }
    }

    public class AppTests
    {
        [Fact]
        public void StartShowsTheLoginScreenWithThePluginsCreated()
        {
            var screen = TestApp.Start();

            foreach (var view in new[] { "#login_txt_server", "#login_txt_username", "#login_txt_password", "#login_btn_login", "\"Log in\"", "#login_lbl_version \"4.8.7427\"" })
            {
                Assert.Contains(view, screen);
            }
            Assert.Contains("LayerCore", CoreManager.Instance.PluginHost.Plugins.Keys);
            Assert.Equal(1, CoreManager.Instance.AppDb.DbAccess.GetTableVersion<VELSANIA.Core.Main.Profile.Model.ServerProfileTable>());
        }
    }
}
