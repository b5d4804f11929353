using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;
using VELSANIA.Core;
using VELSANIA.Core.States;
using VELSANIA.Server;

namespace VELSANIA.Tests
{
    /// <summary>The farm server stand-in on a free loopback port, with the sample data file or a changed copy.</summary>
    public sealed class TestServer : IDisposable
    {
        private readonly WebApplication mApp;

        public TestServer(Action<JObject> change = null)
        {
            var data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "farm.json")));
            change?.Invoke(data);
            DataFile = Path.Combine(TestCore.NewDataFolder(), "farm.json");
            File.WriteAllText(DataFile, data.ToString());
            mApp = FarmServer.Build(new[] { "--urls", "http://127.0.0.1:0", "--data", DataFile, "--Logging:LogLevel:Default=Warning" });
            mApp.Use((context, next) =>
            {
                Requests.Enqueue(context.Request.Method + " " + context.Request.Path);
                return next();
            });
            // Off the test thread: the app's main loop may be its synchronization context.
            Task.Run(() => mApp.StartAsync()).GetAwaiter().GetResult();
            Uri = mApp.Urls.First();
        }

        public string Uri { get; private set; }

        /// <summary>The requests received, as method and path ("PUT /wa/api/controllers/c1/activation").</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        /// <summary>The server's data file; the server reads it again when it changes.</summary>
        public string DataFile { get; private set; }

        public void Change(Action<JObject> change)
        {
            var data = JObject.Parse(File.ReadAllText(DataFile));
            change(data);
            // Written beside it and moved in place, so the server never reads a half-written file.
            File.WriteAllText(DataFile + ".new", data.ToString());
            File.SetLastWriteTimeUtc(DataFile + ".new", DateTime.UtcNow.AddSeconds(1));
            File.Move(DataFile + ".new", DataFile, true);
        }

        public void Dispose()
        {
            // Disposed too, which gives back its configuration's file watchers (inotify instances).
            Task.Run(async () => { await mApp.StopAsync(); await mApp.DisposeAsync(); }).GetAwaiter().GetResult();
        }
    }

    /// <summary>Records the machine's states until the one awaited.</summary>
    public sealed class StateRecorder : IDisposable
    {
        private readonly Machine mMachine;
        private readonly List<CoreStateChangedEventArgs> mStates = new List<CoreStateChangedEventArgs>();

        public StateRecorder(Machine machine)
        {
            mMachine = machine;
            mMachine.StateChanged += OnStateChanged;
        }

        private void OnStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            lock (mStates)
            {
                mStates.Add(e);
                Monitor.PulseAll(mStates);
            }
        }

        public List<SystemCoreState> Names
        {
            get { lock (mStates) { return mStates.Select(s => s.CurrentState.Name).ToList(); } }
        }

        public CoreStateChangedEventArgs WaitFor(SystemCoreState name, int timeout = 10000)
        {
            var end = DateTime.Now.AddMilliseconds(timeout);
            lock (mStates)
            {
                while (true)
                {
                    var found = mStates.FirstOrDefault(s => s.CurrentState.Name == name);
                    if (found != null)
                    {
                        return found;
                    }
                    var left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero || !Monitor.Wait(mStates, left))
                    {
                        throw new TimeoutException(name + " not reached: " + string.Join(",", mStates.Select(s => s.CurrentState.Name)));
                    }
                }
            }
        }

        public void Dispose()
        {
            mMachine.StateChanged -= OnStateChanged;
        }
    }
}
