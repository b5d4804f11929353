/*
 * Connect raises a connect id and runs RunConnect on a thread-pool task. That task reads the
 * server info, signs in, checks the API version, lets the plugins preload and runs the
 * session-loading commands. It then starts the ping and inactivity timers, raising each step
 * through SetState. Any failure is mapped to an ErrorData and a fixed series of failure states.
 * Disconnect, a failed ping and the inactivity timer end or flag the session from other threads,
 * and the session token signs every request that CreateRequest builds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Common.Plugins;
using Common.Util;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Error;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.States;

namespace VELSANIA.Core
{
    /// <summary>
    /// The app's session with the farm server: connects, signs in, watches the connection and the
    /// user's inactivity, and raises each state of the session through StateChanged.
    /// </summary>
    public class Machine
    {
        /// <summary>The server address that starts the demo mode.</summary>
        public const string MOCK_URI = "demo";

        private readonly object mLock = new object();
        private Timer mPingTimer;
        private Timer mInactivityTimer;
        /// <summary>
        /// Time of the last counted user interaction; together with mIsInactive, which the timer
        /// thread sets, it decides IsAutoLogoutTimerExpired.
        /// </summary>
        private DateTime mLastInteraction = DateTime.Now;
        private volatile bool mIsInactive;
        /// <summary>
        /// Raised by each Connect; a running connect whose id no longer matches drops its results.
        /// </summary>
        private int mConnectId;
        private int mPinging;
        private string mToken;

        public event EventHandler<CoreStateChangedEventArgs> StateChanged;

        public event EventHandler<bool> PreloadStateChanged;

        public event Action OnUserInactivity;

        /// <summary>Asks the parts for the commands that load the session's data after the sign-in.</summary>
        public event Action<BackgroundThreadRequestParam> SessionLoading;

        public CoreState State { get; private set; } = new CoreState(SystemCoreState.UnInitialized);

        public bool IsMock { get; private set; }

        public string ServerUri { get; private set; }

        public string User { get; private set; }

        public IDictionary<string, string> PhoneInformation { get; set; } = new Dictionary<string, string>();

        public bool IsConnected
        {
            // False during every intermediate state of a connect, including Running; only the
            // final Connected state counts.
            get { return State.Name == SystemCoreState.Connected; }
        }

        /// <summary>
        /// Swaps State under the lock and raises StateChanged outside it, on the caller's thread.
        /// During a connect the handlers run on the pool task, so a slow handler delays the next
        /// step.
        /// </summary>
        internal void SetState(SystemCoreState name, ErrorData error = null, bool isCancelled = false)
        {
            CoreState previous;
            var current = new CoreState(name, error);
            lock (mLock)
            {
                previous = State;
                State = current;
            }
            D.LogD("State {0} -> {1}", previous.Name, name);
            StateChanged?.Invoke(this, new CoreStateChangedEventArgs(previous, current, isCancelled));
        }

        /// <summary>
        /// Connects in the background: reads {uri}/wa/info, signs in, loads the session and
        /// raises each state; the address "demo" connects the demo mode without a server.
        /// </summary>
        public void Connect(string uri, string user, string password, object userState = null, bool isReconnect = false)
        {
            int connectId;
            lock (mLock)
            {
                // Incremented under the lock, so two quick calls get distinct ids, e.g. 3 and 4.
                // The run with id 3 then finds 3 != 4 after its network calls and returns without
                // raising any result state.
                connectId = ++mConnectId;
            }
            // A new address or user while connected ends the old session's data first: listeners
            // see UserSwitch, and the plugins clear with the UserSwitch reason.
            if (IsConnected && (uri != ServerUri || user != User))
            {
                SetState(SystemCoreState.UserSwitch);
                CoreManager.Instance.PluginHost?.ClearData(PluginClearReason.UserSwitch);
            }
            Task.Run(() => RunConnect(connectId, uri, user, password));
        }

        private void RunConnect(int connectId, string uri, string user, string password)
        {
            SetState(SystemCoreState.Connecting);
            SetState(SystemCoreState.CONNECTION_STARTED);
            try
            {
                // The demo mode matches MOCK_URI without regard to case or surrounding spaces. It
                // then reads info.json from MockDataPath with a fixed session instead of calling a
                // server.
                IsMock = string.Equals(uri?.Trim(), MOCK_URI, StringComparison.OrdinalIgnoreCase);
                ServerUri = IsMock ? MOCK_URI : NormalizeUri(uri);
                User = user;
                JToken info;
                JToken session;
                if (IsMock)
                {
                    info = JToken.Parse(File.ReadAllText(Path.Combine(CoreManager.Instance.MockDataPath, "info.json")));
                    session = new JObject { ["token"] = "", ["guest"] = false, ["write"] = true };
                }
                else
                {
                    info = CreateRequest(SessionEntity.INFO_PATH).Request().ParseAsJsToken();
                    var login = new JObject { ["user"] = user, ["password"] = password };
                    // The credentials go as a JSON body in a POST to the session path; the JSON
                    // answer supplies the token and is handed to SetRights.
                    session = CreateRequest(SessionEntity.SESSION_PATH).Upload("POST", login.ToString()).ParseAsJsToken();
                }
                // Checked after the network calls, which can take long, so the results of a
                // superseded attempt are dropped silently.
                if (connectId != mConnectId)
                {
                    return;
                }
                var versionManager = CoreManager.Instance.VersionManager;
                versionManager.SetVersionInfo(info);
                // A server outside the supported API range ends the attempt with a
                // NotSupportedException, which ToConnectError maps to
                // API_CALLBACK_ERROR_NOT_SUPPORTED_VERSION.
                if (!versionManager.IsWithinSupportedAPIVersion(CoreManager.MIN_API_VERSION, CoreManager.MAX_API_VERSION))
                {
                    throw new NotSupportedException("API " + versionManager.ApiVersion);
                }
                SetState(SystemCoreState.CONNECTION_WAIT_COMPLETE);
                mToken = (string)session["token"];
                CoreManager.Instance.ServerSettings.ServerName = (string)info["serverName"] ?? ServerUri;
                SecurityAccessController.SetRights(session);
                SetState(SystemCoreState.SYSTEM_AUTHENTICATED);
                SetState(SystemCoreState.Online);
                SetState(SystemCoreState.Foreground);
                // The plugin preload and the session commands both run synchronously on this task,
                // between these two notifications; a failing command throws and lands in the
                // catch.
                PreloadStateChanged?.Invoke(this, true);
                CoreManager.Instance.PluginHost?.Preload();
                LoadSession();
                PreloadStateChanged?.Invoke(this, false);
                SetState(SystemCoreState.DataLoaded);
                SetState(SystemCoreState.FeatureReady);
                SetState(SystemCoreState.Running);
                var settings = CoreManager.Instance.AppSettings;
                // The successful login is written to the settings; in the demo mode MOCK_URI is
                // stored rather than the text as typed.
                settings.IsLoggedIn = true;
                settings.SavedServerUri = IsMock ? MOCK_URI : uri;
                settings.SavedUser = user;
                settings.SavedPassword = password;
                settings.Update();
                // Forced because IsConnected is still false here, which would make a normal
                // restart return without doing anything.
                RestartUserInactivityTimer(true);
                StartPing();
                // Raised last, after the timers start, so IsConnected turns true only once
                // everything is in place.
                SetState(SystemCoreState.Connected);
            }
            catch (Exception ex)
            {
                D.LogW("Connect failed: {0}", ex);
                if (connectId != mConnectId)
                {
                    return;
                }
                var error = ToConnectError(ex);
                CoreManager.Instance.VersionManager.Clear();
                SetState(SystemCoreState.CONNECTION_FAIL, error);
                SetState(SystemCoreState.Disconnected, error);
                SetState(SystemCoreState.INITIALIZING, error);
                SetState(SystemCoreState.SYSTEM_UNAUTHENTICATED);
            }
        }

        private void LoadSession()
        {
            // Each part adds its commands through SessionLoading, and they run one after another
            // in the order added. The first command with an error stops the rest and fails the
            // connect with that error.
            var param = new BackgroundThreadRequestParam();
            SessionLoading?.Invoke(param);
            foreach (var command in param.Commands.Values)
            {
                command.Execute();
                if (command.Result.Error != null)
                {
                    throw new SessionLoadException(command.Result.Error);
                }
            }
        }

        private class SessionLoadException : Exception
        {
            public SessionLoadException(ErrorData error) : base(error.ToString())
            {
                Error = error;
            }

            public ErrorData Error { get; private set; }
        }

        private static string NormalizeUri(string uri)
        {
            uri = (uri ?? string.Empty).Trim();
            if (!uri.Contains("://"))
            {
                uri = "http://" + uri;
            }
            Uri result;
            if (!Uri.TryCreate(uri, UriKind.Absolute, out result) || string.IsNullOrEmpty(result.Host))
            {
                throw new UriFormatException(uri);
            }
            return uri.TrimEnd('/');
        }

        /// <summary>
        /// The order of the checks matters. A session-load error is passed through, then address,
        /// version, timeout and transport failures get connection-level codes. Only the rest goes
        /// through WaHttpRequest.ToErrorData, where the generic request failure becomes a
        /// connection failure. E.g. a 401 on sign-in stays CONNECTION_CALLBACK_ERROR_LOGIN_FAILURE,
        /// while a 500, or an answer that is not JSON, ends as
        /// GENERAL_CALLBACK_ERROR_CONNECTION_FAILED.
        /// </summary>
        private static ErrorData ToConnectError(Exception ex)
        {
            if (ex is SessionLoadException)
            {
                return ((SessionLoadException)ex).Error;
            }
            if (ex is UriFormatException)
            {
                return new ErrorData((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_INVALID_URL, ErrorOrigin.CONNECTION, ex.Message);
            }
            if (ex is NotSupportedException)
            {
                return new ErrorData((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_NOT_SUPPORTED_VERSION, ErrorOrigin.SERVER, ex.Message);
            }
            if (ex is TimeoutException)
            {
                return new ErrorData((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_TIMEOUT, ErrorOrigin.CONNECTION, ex.Message);
            }
            if (ex is System.Net.Http.HttpRequestException)
            {
                return new ErrorData((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_SERVER_NOT_FOUND, ErrorOrigin.CONNECTION, ex.Message);
            }
            var error = WaHttpRequest.ToErrorData(ex);
            return error.Code == (int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_REQUEST_FAILED
                ? new ErrorData((int)ExecutionErrorCodeGeneralCallback.GENERAL_CALLBACK_ERROR_CONNECTION_FAILED, ErrorOrigin.CONNECTION, ex.Message)
                : error;
        }

        /// <summary>Logs out: ends the session and returns to the login.</summary>
        public void Disconnect()
        {
            // The timers stop first, so no new ping or inactivity tick starts during the logout.
            StopTimers();
            SetState(SystemCoreState.LoggingOff);
            SetState(SystemCoreState.SYSTEM_LOGGING_OUT);
            if (!IsMock && mToken != null)
            {
                // The server-side sign-out is best effort: a failure is logged and the logout goes
                // on.
                try
                {
                    CreateRequest(SessionEntity.SESSION_PATH).Upload("DELETE", null);
                }
                catch (Exception ex)
                {
                    D.LogW("Logout: {0}", ex.Message);
                }
            }
            mToken = null;
            var settings = CoreManager.Instance.AppSettings;
            // Only the logged-in flag is cleared; the saved address, user and password stay in the
            // settings.
            settings.IsLoggedIn = false;
            settings.Update();
            SetState(SystemCoreState.Logout);
            CoreManager.Instance.PluginHost?.ClearData(PluginClearReason.Logout);
            // The session ends: the plugins empty their caches in OnDestroyed and are created
            // again for the next one.
            CoreManager.Instance.PluginHost?.Destroy();
            CoreManager.Instance.PluginHost?.Create(null, true);
            SetState(SystemCoreState.Disconnected);
            SetState(SystemCoreState.INITIALIZING);
            SetState(SystemCoreState.SYSTEM_UNAUTHENTICATED);
        }

        /// <summary>The user leaves the app: the parts take down what they show.</summary>
        public void ExitFromProduct()
        {
            SetState(SystemCoreState.ExitFromProduct);
        }

        /// <summary>The connection to the server was lost; the session waits for a new login.</summary>
        private void HandleConnectionLost(Exception ex)
        {
            // Reached only from Ping while connected; stopping the timers keeps further pings from
            // repeating the failure.
            StopTimers();
            var error = ToConnectError(ex);
            SetState(SystemCoreState.NetworkUnavailable, error);
            SetState(SystemCoreState.CONNECTED_IDLE, error);
            SetState(SystemCoreState.Disconnected, error);
            SetState(SystemCoreState.SYSTEM_LOGGED_OUT, error);
        }

        private void StartPing()
        {
            var interval = CoreManager.Instance.AppSettings.PingRateInterval;
            // No ping runs in the demo mode or when the interval is not positive. Otherwise the
            // first ping comes one interval after the connect, and then every interval after that.
            if (IsMock || interval <= 0)
            {
                return;
            }
            lock (mLock)
            {
                mPingTimer?.Dispose();
                mPingTimer = new Timer(_ => Ping(), null, interval, interval);
            }
        }

        private void Ping()
        {
            // A tick that finds a ping still in flight returns at once, so pings never overlap.
            if (Interlocked.Exchange(ref mPinging, 1) == 1)
            {
                return;
            }
            try
            {
                var request = CreateRequest(SessionEntity.PING_PATH);
                // A ping may take no longer than one interval; with 30000 ms, a stalled server
                // fails the ping after 30 seconds.
                request.Timeout = CoreManager.Instance.AppSettings.PingRateInterval;
                request.Request();
            }
            catch (Exception ex)
            {
                if (IsConnected)
                {
                    HandleConnectionLost(ex);
                }
            }
            finally
            {
                mPinging = 0;
            }
        }

        private void StopTimers()
        {
            lock (mLock)
            {
                mPingTimer?.Dispose();
                mPingTimer = null;
                mInactivityTimer?.Dispose();
                mInactivityTimer = null;
            }
        }

        /// <summary>A request to a path of the connected server, signed with the session.</summary>
        public WaHttpRequest CreateRequest(string relativePath)
        {
            // In the demo mode ServerUri is MOCK_URI, which does not form an absolute address, so
            // the request's Uri stays null.
            var request = new WaHttpRequest(ServerUri, relativePath);
            request.Timeout = CoreManager.Instance.AppSettings.ResponseTimeout;
            if (!string.IsNullOrEmpty(mToken))
            {
                request.Headers["Authorization"] = "Bearer " + mToken;
            }
            return request;
        }

        /// <summary>Cancels a request that an entity started (its returned handle).</summary>
        public void CancelRequest(object request)
        {
            (request as WaHttpRequest)?.CancelAsync();
        }

        #region user inactivity

        /// <summary>
        /// In milliseconds, since both the timer due time and the elapsed-time check use it; 0 or
        /// less turns auto logout off.
        /// </summary>
        private int AutoLogoutRate
        {
            get { return CoreManager.Instance.AppSettings.AutoLogoutRate; }
        }

        public bool IsAutoLogoutTimerExpired()
        {
            // True once the one-shot timer has fired, or, with a rate of 300000, once 300 seconds
            // have passed since the last interaction, whichever is noticed first.
            return IsConnected && AutoLogoutRate > 0 && (mIsInactive || (DateTime.Now - mLastInteraction).TotalMilliseconds >= AutoLogoutRate);
        }

        /// <summary>Starts the inactivity time of a session again; with force even when it has expired or before the session is connected.</summary>
        public void RestartUserInactivityTimer(bool force)
        {
            // Without force, an interaction after expiry or outside a connected session cannot
            // revive it; an expired session stays expired until a forced restart.
            if (!force && (IsAutoLogoutTimerExpired() || !IsConnected))
            {
                return;
            }
            mLastInteraction = DateTime.Now;
            mIsInactive = false;
            lock (mLock)
            {
                mInactivityTimer?.Dispose();
                // A one-shot timer that marks the session inactive and raises OnUserInactivity
                // once. Each restart disposes the previous timer, so only the latest one counts.
                mInactivityTimer = AutoLogoutRate > 0
                    ? new Timer(_ => { mIsInactive = true; OnUserInactivity?.Invoke(); }, null, AutoLogoutRate, Timeout.Infinite)
                    : null;
            }
        }

        public void HandleOnUserInteraction()
        {
            if (IsConnected)
            {
                RestartUserInactivityTimer(false);
            }
        }

        #endregion
    }
}
