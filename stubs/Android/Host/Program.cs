// Stand-in for the part of Android that starts the app and passes on the user's touches: it starts
// the app's Application and its MainLauncher activity, prints the screen as text and takes typed
// commands on standard input.
using System;
using System.IO;
using System.Linq;
using Android.App;
using VELSANIA.Core;
using VELSANIA.UI.Main;

namespace VELSANIA.Host
{
    public static class Program
    {
        private const string HELP = "commands: screen | tap ID [N] | type ID TEXT | done ID TEXT | pick N [LISTID] | back | left | right | scan TEXT | refuse PERMISSION | allow PERMISSION | notification ID | boot | open SCREEN | wait MS | quit";

        /// <summary>Starts the app; --data DIR keeps its databases in DIR.</summary>
        public static int Main(string[] args)
        {
            var data = Array.IndexOf(args, "--data");
            if (data >= 0 && data + 1 < args.Length)
            {
                CoreManager.Instance.DataFolder = Path.GetFullPath(args[data + 1]);
            }
            AndroidHost.SetFilesFolder(CoreManager.Instance.DataFolder);
            AndroidHost.RegisterResources(typeof(Resource), Path.Combine(AppContext.BaseDirectory, "Resources"));
            AndroidHost.StartApplication();
            AndroidHost.StartActivity();
            Console.WriteLine(HELP);
            Console.WriteLine(AndroidHost.DumpScreen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                try
                {
                    if (!Run(words))
                    {
                        return 0;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Console.WriteLine(AndroidHost.DumpScreen());
            }
            return 0;
        }

        /// <summary>Opens a screen of the app (a sliding fragment, by its class name) as the content.</summary>
        private static void Open(string name)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => typeof(ISlidingFragment).IsAssignableFrom(t) && (t.Name == name || t.FullName == name));
            var create = type.GetMethod("NewInstance", Type.EmptyTypes);
            var fragment = (ISlidingFragment)(create != null ? create.Invoke(null, null) : Activator.CreateInstance(type));
            ((BaseActivity)AndroidHost.CurrentActivity).SwitchContent(fragment, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
            AndroidHost.Pump();
        }

        /// <summary>Runs one command; false to quit.</summary>
        private static bool Run(string[] words)
        {
            string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException(HELP);
            switch (words[0])
            {
                case "screen":
                    break;
                case "tap":
                    AndroidHost.Tap(Arg(1), words.Length > 2 ? int.Parse(words[2]) : 0);
                    break;
                case "type":
                case "done":
                    AndroidHost.TypeText(Arg(1), words.Length > 2 ? words[2] : string.Empty, words[0] == "done");
                    break;
                case "pick":
                    AndroidHost.PickRow(int.Parse(Arg(1)), words.Length > 2 ? words[2] : null);
                    break;
                case "back":
                    AndroidHost.Back();
                    break;
                case "left":
                case "right":
                    AndroidHost.OpenDrawer(words[0] == "left");
                    break;
                case "scan":
                    Console.WriteLine(AndroidHost.ScanQr(string.Join(" ", words, 1, words.Length - 1)) ? "scanned" : "! no camera is running");
                    break;
                case "refuse":
                case "allow":
                    AndroidHost.RefusePermission(Arg(1), words[0] == "refuse");
                    break;
                case "notification":
                    Console.WriteLine(AndroidHost.TapNotification(int.Parse(Arg(1))) ? "tapped" : "! no such notification");
                    break;
                case "boot":
                    Console.WriteLine(AndroidHost.SendBootCompleted() + " receiver(s)");
                    break;
                case "open":
                    Open(Arg(1));
                    break;
                case "wait":
                    AndroidHost.Wait(int.Parse(Arg(1)));
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine(HELP);
                    break;
            }
            return true;
        }
    }
}
