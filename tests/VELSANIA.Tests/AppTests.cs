using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using VELSANIA.Core;
using Xunit;

namespace VELSANIA.Tests
{
    /// <summary>
    /// The app as the Android host runs it: its Application, then its MainLauncher activity, used
    /// through the screen like a user; Dispose logs out and ends the app.
    /// </summary>
    public sealed class TestApp : IDisposable
    {
        public TestApp()
        {
            CoreManager.Instance.DataFolder = TestCore.DataFolder;
            AndroidHost.SetFilesFolder(TestCore.DataFolder);
            AndroidHost.RegisterResources(typeof(Resource), Path.Combine(AppContext.BaseDirectory, "Resources"));
            Application = AndroidHost.StartApplication();
            Activity = AndroidHost.StartActivity();
        }

        public Application Application { get; private set; }

        public Activity Activity { get; private set; }

        public string Screen
        {
            get { return AndroidHost.DumpScreen(); }
        }

        /// <summary>Runs the app until the screen shows what is awaited (or the time is up) and returns the screen.</summary>
        public static string WaitUntil(Func<string, bool> shown, string what, int timeout = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeout);
            string screen;
            while (!shown(screen = AndroidHost.DumpScreen()))
            {
                if (DateTime.Now > end)
                {
                    Assert.Fail(what + " not shown:\n" + screen);
                }
                AndroidHost.Wait(50);
            }
            return screen;
        }

        public static string WaitFor(string text, int timeout = 10000)
        {
            return WaitUntil(screen => screen.Contains(text), text, timeout);
        }

        /// <summary>The texts of the views with this id name on the screen.</summary>
        public static string[] Texts(string screen, string id)
        {
            return Regex.Matches(screen, "#" + id + " \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Logs in through the login screen and returns the first screen after it.</summary>
        public static string Login(string server, string user = "farmer", string password = "farm123")
        {
            AndroidHost.TypeText("login_txt_server", server);
            AndroidHost.TypeText("login_txt_username", user);
            AndroidHost.TypeText("login_txt_password", password);
            AndroidHost.Tap("login_btn_login");
            return WaitUntil(screen => !screen.Contains("#login_btn_login") && screen.Contains("#action_bar_txt_title"), "the first screen after the login");
        }

        public void Dispose()
        {
            if (CoreManager.Instance.Machine.IsConnected)
            {
                CoreManager.Instance.Machine.Disconnect();
            }
            AndroidHost.Pump();
            Activity.Finish();
            Application.OnTerminate();
            AndroidHost.Pump();
        }
    }

    public class AppTests
    {
        [Fact]
        public void StartShowsTheLoginScreenWithThePluginsCreated()
        {
            using (var app = new TestApp())
            {
                foreach (var view in new[] { "#login_txt_server", "#login_txt_username", "#login_txt_password", "#login_btn_login \"Log in\"", "#login_lbl_version \"4.8.7427\"" })
                {
                    Assert.Contains(view, app.Screen);
                }
                Assert.Contains("LayerCore", CoreManager.Instance.PluginHost.Plugins.Keys);
                Assert.Equal(1, CoreManager.Instance.AppDb.DbAccess.GetTableVersion<VELSANIA.Core.Main.Profile.Model.ServerProfileTable>());
            }
        }
    }
}
