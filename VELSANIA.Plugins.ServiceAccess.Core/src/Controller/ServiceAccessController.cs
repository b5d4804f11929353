/*
 * Drives a remote view of one controller's screen: it polls screenshots, forwards touches,
 * switches service access on or off and builds the remote access URLs. A ManualTimer ticks every
 * 500 ms. Under refreshLock, a tick starts a screenshot request once nextRefresh is set and has
 * passed. GetRemoteScreen, touches and successful activation make nextRefresh due at once, and
 * each finished screenshot schedules the next one five seconds later unless isActionDone was
 * raised meanwhile. Commands run through BeginInvokeOnRequestThread, and results come back as
 * events through BeginInvokeOnRespondThread. Polling follows the machine's connection state:
 * Connected starts it, and Disconnected stops it, cancels requests and reports a failed screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Text.RegularExpressions;
using Common.Data;
using Common.Util;
using VELSANIA.Core;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.Helpers;
using Common.System;
using VELSANIA.Plugins.ServiceAccess.Core.DataProvider.Entity;
using VELSANIA.Plugins.ServiceAccess.Core.Model;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.States;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller {
    /// <summary>
    /// A controller to manage remote service access to the screen of a controller
    /// </summary>
    public class ServiceAccessController : IRequestRespond {

        #region Constructors
        /// <summary>
        /// Both constructors create the timer and initialize the shared settings singleton;
        /// Initialize returns early after its first call, so building several controllers loads the
        /// settings once.
        /// </summary>
        public ServiceAccessController() {
            mRequestTimer = new ManualTimer(false);
            Settings = ServiceAccessSetting.Instance; 
            Settings.Initialize();
        }

        /// <summary>
        /// Storing the id here gives RefreshRemoteScreen, touches and activation a target before
        /// GetRemoteScreen is ever called.
        /// </summary>
        public ServiceAccessController(string controllerId) {
            mRequestTimer = new ManualTimer(false);
			mControllerId = controllerId;
            Settings = ServiceAccessSetting.Instance;
            Settings.Initialize();
        }
        #endregion

        #region Variables
        /// <summary>
        /// Calls OnTimerEvent through mTimerWorkItem while polling is running.
        /// </summary>
        private ManualTimer mRequestTimer;
        /// <summary>
        /// The work item registered with the timer, or null once StopGetTimer has run.
        /// </summary>
        private WorkItem<bool> mTimerWorkItem = null;
        /// <summary>
        /// Set by a finished touch or activation so that the screenshot request running at that
        /// moment does not replace their immediate refresh with the five-second delay.
        /// </summary>
        private bool isActionDone = false;
        /// <summary>
        /// Keeps StartDataPoll from subscribing to StateChanged more than once.
        /// </summary>
        private bool isListeningToSession = false;
        /// <summary>
        /// Last target and size, reused by RefreshRemoteScreen and by every timer-driven request.
        /// </summary>
        private string mControllerId;
        private int mScreenWidth;
        private int mScreenHeight;
        #endregion

        #region Events
		/// <summary>
		/// Raised on the respond thread with a screenshot, or with Failed state and no image.
		/// </summary>
		public event EventHandler<RemoteScreenEventArgs> OnRemoteScreen;

        // Raise when we start to get remote screen
        public event Action OnRemoteScreenLoading;

        // Raise when a lock down message has been parsed
		public event EventHandler<ActivateAccessEventArgs> OnActivateServiceAccess;
        #endregion

        #region Properties
        /// <summary>
        /// The process-wide ServiceAccessSetting instance; its UseMirrorAccess value decides which
        /// URL GetRemoteAccessUrl returns.
        /// </summary>
        public ServiceAccessSetting Settings { get; private set; } 
        #endregion

        #region Public methods
           
        /// <summary>
        /// Returns 1280 when the controller is not cached, the reply is not 200 OK, or no width
        /// appears in the body. The request authenticates with Basic credentials made from
        /// "Remote:" followed by the controller's MAC address, and carries each entry of the
        /// machine's PhoneInformation as an extra header.
        /// </summary>
        public async Task<int> GetWebViewWidth(string controllerId)
        {
            // First we need to get the MAC address of this controller.
            using HttpClient httpClient = new HttpClient();
            // Loads every cached controller and picks the first whose Id matches.
            ControllersCacheTable controller = CoreManager.Instance.ServerDb.DbAccess.GetAllItems<ControllersCacheTable>().FirstOrDefault(c => c.Id == controllerId);
            if (controller == null)
                return 1280;
                    
            byte[] rawCredentials = Encoding.ASCII.GetBytes("Remote:" + controller.MacAddress);
            httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(rawCredentials));
            // And with our custom header
            foreach (KeyValuePair<string, string> each in CoreManager.Instance.Machine.PhoneInformation)
            {
                httpClient.DefaultRequestHeaders.Add(each.Key, each.Value);
            }

            using HttpResponseMessage response = await httpClient.GetAsync(GetRemoteAccessUrl(controllerId, true) + @"/api/gui/appsettings/meta");
            // The URL was built with baseOnly true, so the path is appended to
            // "…/sa/controllers/{id}" whatever the mirror setting is.
            var content = response.Content;

            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // The lookbehind takes the digits right after "width="; without a digit there is
                // no match, and the width falls back to 1280.
                var webViewWidth = Regex.Match(await content.ReadAsStringAsync(), @"(?<=width=)\d+");
                return webViewWidth.Success ? Int32.Parse(webViewWidth.Value) : 1280;
            }
            else
            {
                return 1280;
            }        
            
        }

        
        #region Data poll
        /// <summary>
        /// When the next screenshot is due; DateTime.MinValue means none is scheduled. The timer
        /// and request threads both touch it, so reads and writes go under refreshLock.
        /// </summary>
        private DateTime nextRefresh = DateTime.MinValue;
        private Object refreshLock = new Object();
        /// <summary>
        /// Starts the timer when connected and otherwise reports a failed screen at once. Either
        /// way it subscribes to state changes, so a later Connected state starts the timer. In mock
        /// mode it does nothing, and GetRemoteScreen runs requests directly instead.
        /// </summary>
        public void StartDataPoll()
        {
            // We don't need to have poll timer while running without server
            if (CoreManager.Instance.Machine.IsMock == true) return;

            if (CoreManager.Instance.Machine.State.Name == SystemCoreState.Connected)
            {
                // With false the timer starts without moving nextRefresh, so nothing is fetched
                // until GetRemoteScreen or another caller makes a refresh due.
                StartGetTimer(false);
            }
            else
            {
                RespondNoImage();
            }

            if (!isListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged += SessionModel_OnConnectionStateChanged;
                isListeningToSession = true;
            }
        }

        /// <summary>
        /// Unsubscribes and stops the timer; unlike the Disconnected handler, it does not cancel
        /// requests already queued.
        /// </summary>
        public void StopDataPoll()
        {
            if (isListeningToSession)
            {
                CoreManager.Instance.Machine.StateChanged -= SessionModel_OnConnectionStateChanged;
                isListeningToSession = false;
            }

            // Cancel timer
            StopGetTimer();
        }

        // Start the timer that checks whether the remote screen must be refreshed
        private void StartGetTimer(bool isExecuteNow)
        {
            // Ticks only check the due time; how often screenshots are actually fetched depends on
            // nextRefresh.
            int interval = 500; // in ms

            if (isExecuteNow)
            {
                // Used on reconnect so the first tick fetches a screenshot without waiting for a
                // caller.
                nextRefresh = DateTime.Now;
            }
                        
            // A new work item on every start; StopGetTimer detaches the handler from the previous
            // one.
            mTimerWorkItem = new WorkItem<bool>();
            mTimerWorkItem.Arg1 = false;
            mTimerWorkItem.ActionEvent += OnTimerEvent;

            mRequestTimer.Start(mTimerWorkItem, interval, isExecuteNow);
        }

        // Each interval, we check whether the next refresh time has passed. If so, get the remote screen.
        private void OnTimerEvent(WorkItem work, bool notUsed)
        {
            bool isNeedRefresh = false;
            // Checking and clearing the due time in one lock means one due time starts one
            // request, even if ticks overlap.
            lock (refreshLock)
            {
                // Example: GetRemoteScreen sets nextRefresh to 10:00:00.000; the tick at
                // 10:00:00.400 sees a later Now, resets nextRefresh to MinValue and fetches; later
                // ticks do nothing until the request finishes and reschedules.
                if ((nextRefresh != DateTime.MinValue) && (DateTime.Now > nextRefresh))
                {
                    isNeedRefresh = true;
                    nextRefresh = DateTime.MinValue;
                }
            }
            
            if (isNeedRefresh)
            {
                GetRemoteScreenFunc();
            }
        }
        #endregion

        #region Request user data

        public void CancelAllRequest()
        {
            this.CancelPendingRequests();
        }

        /// <summary>
        /// Repeats the last request with the stored id and size; before any GetRemoteScreen call
        /// these are the constructor's id and a 0 by 0 size.
        /// </summary>
        public void RefreshRemoteScreen()
        {
            GetRemoteScreen(mControllerId, mScreenWidth, mScreenHeight);
        }

        /// <summary>
        /// On a real machine this does not fetch directly. It records the target and marks a
        /// refresh as due now, so the next timer tick, about 500 ms later at most, sends the
        /// request. Mock mode runs no timer, so the request is made here.
        /// </summary>
        public void GetRemoteScreen(string controllerId, int width, int height)
        {
            mControllerId = controllerId;
            mScreenWidth = width;
            mScreenHeight = height;
            lock (refreshLock)
            {
                nextRefresh = DateTime.Now;
            }
            if (CoreManager.Instance.Machine.IsMock == true)
            {
                GetRemoteScreenFunc();
            }
        }

        public bool HasWriteAccess()
        {
            return SecurityAccessController.HasWriteAccess();
        }
        
        // Run the actually API, and send the notify event when done.
        private void GetRemoteScreenFunc()
        {
            // Cleared before sending so that only a touch or activation finishing during this
            // request can keep the next refresh immediate.
            lock (refreshLock)
            {
                isActionDone = false;
            }
            BackgroundThreadRequestParam data = new BackgroundThreadRequestParam();
            SecurityAccessController.AddCommand(data);
            
            // The size comes from the last GetRemoteScreen call.
            data.Commands.Add("GetRemoteScreenCommand", new GetRemoteScreenCommand(mControllerId, mScreenWidth, mScreenHeight));
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(GetRemoteScreenAction, CancelAction, data);
        }

        protected void CancelWorkFunc(object obj)
        {
            // A null state does nothing; any other state must be an AsyncUserState<string>, and
            // every object in its RespondCollection is cancelled on the machine.
            if (obj == null) return;
            foreach (Object target in ((AsyncUserState<string>)obj).RespondCollection)
            {
                CoreManager.Instance.Machine.CancelRequest(target);
            }
        }

        private void SessionModel_OnConnectionStateChanged(object sender, CoreStateChangedEventArgs e)
        {
            // Any state other than Connected or Disconnected is ignored.
            switch (e.CurrentState.Name)
            {
                case SystemCoreState.Connected:
                    // true makes a screenshot due on the first tick after reconnecting.
                    StartGetTimer(true);
                    break;
                case SystemCoreState.Disconnected:
                    StopGetTimer();
                    CancelAllRequest();
                    RespondNoImage();
                    break;
            }            
        }

        private void StopGetTimer()
        {
            // With no work item only the timer is stopped, so calling this twice does no extra
            // harm.
            if (mTimerWorkItem != null)
            {
                mTimerWorkItem.ActionEvent -= OnTimerEvent;
                mTimerWorkItem = null;
            }
            mRequestTimer.Stop();
        }

        // This function will run in background thread
        private void GetRemoteScreenAction(BackgroundThreadRequestParam param)
        {
            D.LogD("\nGetRemoteScreenAction::Request:{0}\n", DateTime.Now);
            this.BeginInvokeOnRespondThread(() =>
                    {
                        if (OnRemoteScreenLoading != null)
                        {
                            OnRemoteScreenLoading();
                        }
                    });

            // Execute the commands
            foreach (KeyValuePair<string, APICommand> each in param.Commands)
            {
                each.Value.Execute();
                // Returning here skips rescheduling and the OnRemoteScreen event, so nextRefresh
                // stays MinValue and polling pauses until a caller or reconnect makes a refresh
                // due.
                if (each.Value.Result.IsCancelled) return; // We can not continue further when command was cancelled
            }

            lock (refreshLock)
            {
                // Example: a screenshot finishes at 10:00:00 with no action in between, so the
                // next is due at 10:00:05. If a touch finished during the request, it has already
                // set nextRefresh to now and isActionDone to true, and that immediate refresh is
                // kept.
                if (!isActionDone) 
                {
                    nextRefresh = DateTime.Now.AddSeconds(5); 
                }
                isActionDone = false;
                D.LogD("\nGetImage:{0}\n", DateTime.Now);
            }
            // Read here on the request thread and captured by the respond-thread callback.
            bool hasWriteAccess = SecurityAccessController.HasWriteAccess();
            this.BeginInvokeOnRespondThread(() =>
            {
                RemoteScreenEventArgs args = new RemoteScreenEventArgs(this);
                foreach (KeyValuePair<string, APICommand> each in param.Commands)
                {
                    // Only a GetRemoteScreenCommand supplies the image and write flag; without one
                    // both keep their defaults.
                    if (each.Value is GetRemoteScreenCommand)
                    {
                        args.ScreenShot = ((GetRemoteScreenCommand)each.Value).Image;
                        args.HasWriteAccess = hasWriteAccess;
                    }
                }
                // State and error data describe all commands in param together.
                args.State = param.GetState();
                args.ErrData = param.GetErrorData();
                if (OnRemoteScreen != null)
                {
                    OnRemoteScreen(this, args);
                }
            });
        }

        /// <summary>
        /// Raises OnRemoteScreen with Failed and no image, so listeners can tell the screen is
        /// unavailable while the machine is not connected.
        /// </summary>
        private void RespondNoImage()
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                RemoteScreenEventArgs args = new RemoteScreenEventArgs(this);
                args.State = ResultState.Failed;
                if (OnRemoteScreen != null)
                {
                    OnRemoteScreen(this, args);
                }
            });
        }

        #region Access activation
        
        /// <summary>
        /// Queues the command for the stored controller; the requested value rides in Extra so the
        /// result handler can report it.
        /// </summary>
        public void ActivateServiceAccess(bool activate)
        {
            BackgroundThreadRequestParam data = new BackgroundThreadRequestParam();
            data.Commands.Add("ActivateServiceAccessCommand", new ActivateAccessCommand(mControllerId, activate));
            data.Extra = activate;
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(ActivateServiceAccessAction, CancelAction, data);
        }

        private void ActivateServiceAccessAction(BackgroundThreadRequestParam param)
        {
            foreach (KeyValuePair<string, APICommand> each in param.Commands)
            {
                each.Value.Execute();
                if (each.Value.Result.IsCancelled) return; // We can not continue further when command was cancelled
            }
            ActivateAccessEventArgs args = new ActivateAccessEventArgs(this);
            args.State = param.GetState();

            // On success a refresh is made due now, and isActionDone keeps a screenshot already in
            // flight from pushing it back five seconds.
            if (args.IsSuccess)
            {
                // After we activate service access, restart the timer to refresh the state
                lock (refreshLock)
                {
                    nextRefresh = DateTime.Now;
                    isActionDone = true;
                    D.LogD("Activate:{0}", DateTime.Now);
                }
                // On success this reports the value that was requested; on failure Activated is
                // false whatever was asked.
                args.Activated = (bool)param.Extra;
            }
            else
            {
                args.Activated = false;
                args.ErrData = param.GetErrorData();
            }

            // The args are filled in on the request thread, and the event is raised on the respond
            // thread.
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnActivateServiceAccess != null)
                {
                    OnActivateServiceAccess(this, args);
                }
            });


        }

        #endregion

        #region Control Remote Access
        /// <summary>
        /// Queues a touch at (x, y), sent with width and height, for the stored controller. No
        /// event reports the result; the change shows up in the screenshot that follows.
        /// </summary>
        public void TouchScreen(int x, int y, int width, int height)
        {
            BackgroundThreadRequestParam data = new BackgroundThreadRequestParam();
            data.Commands.Add("TouchCommand", new TouchCommand(mControllerId, x, y, width, height));
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(TouchScreenAction, CancelAction, data);
        }

        private void TouchScreenAction(BackgroundThreadRequestParam param)
        {
            foreach (KeyValuePair<string, APICommand> each in param.Commands)
            {
                each.Value.Execute();
                if (each.Value.Result.IsCancelled) return; // We can not continue further when command was cancelled
            }
            // After a touch, refresh the remote screen right away
            lock (refreshLock)
            {
                nextRefresh = DateTime.Now;
                // Keeps a screenshot that is already running from replacing this immediate refresh
                // with the five-second delay.
                isActionDone = true;
                D.LogD("\nTouch:{0}\n", DateTime.Now);
            }
        }

        #endregion

        /// <summary>
        /// Passed as the cancel handler for every queued request; it cancels all commands in that
        /// request.
        /// </summary>
        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }

        #endregion
        #endregion

        #region Public
        public string GetRemoteAccessUrl(string controllerId, bool baseOnly = false)
        {
            string statusUri = CoreManager.Instance.AppSettings.SavedServerUri;
            if (!statusUri.StartsWith("http://") && !statusUri.StartsWith("https://"))
            {
                statusUri = "http://" + statusUri;
            }

            string serviceAccessUri;
            if (Settings.UseMirrorAccess && !baseOnly)
            {
                // Mirrored version
                serviceAccessUri = String.Format("{0}/sa/controllers/{1}/screenmirror.html", statusUri, controllerId);    
            }
            else
            {
                // Non-mirrored version - serve for backup
                serviceAccessUri = String.Format("{0}/sa/controllers/{1}", statusUri, controllerId);
            }
            return serviceAccessUri;
        }
        #endregion


    }
}
