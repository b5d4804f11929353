using System;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.States
{
    /// <summary>
    /// The moments of the app's session. A login runs Connecting, CONNECTION_STARTED,
    /// CONNECTION_WAIT_COMPLETE, SYSTEM_AUTHENTICATED, Online, Foreground, DataLoaded,
    /// FeatureReady, Running and rests at Connected; a failed one runs CONNECTION_FAIL,
    /// Disconnected, INITIALIZING and rests at SYSTEM_UNAUTHENTICATED; a logout runs LoggingOff,
    /// SYSTEM_LOGGING_OUT, Logout, Disconnected, INITIALIZING, SYSTEM_UNAUTHENTICATED; a lost
    /// connection runs NetworkUnavailable, CONNECTED_IDLE, Disconnected and rests at
    /// SYSTEM_LOGGED_OUT.
    /// </summary>
    public enum SystemCoreState
    {
        UnInitialized,
        SYSTEM_IDLE,
        INITIALIZING,
        SYSTEM_UNAUTHENTICATED,
        SYSTEM_WAIT_FOR_ACCESS_CODE,
        SYSTEM_WAIT_FOR_ACCESS_CODE_AND_PASSWORD,
        UserSwitch,
        Connecting,
        CONNECTION_STARTED,
        CONNECTION_WAIT_COMPLETE,
        CONNECTION_FAIL,
        SYSTEM_FAILED,
        SYSTEM_AUTHENTICATED,
        Online,
        Foreground,
        DataLoaded,
        FeatureReady,
        Running,
        Connected,
        CONNECTED_IDLE,
        SYSTEM_LANGUAGE_CHANGED,
        SYSTEM_HANDLING_ALARM,
        SYSTEM_SHOWING_ALARM,
        SYSTEM_STOPPING_ALARM,
        NetworkUnavailable,
        LoggingOff,
        SYSTEM_LOGGING_OUT,
        Logout,
        Disconnected,
        SYSTEM_LOGGED_OUT,
        ExitFromProduct
    }

    /// <summary>A state of the machine, with the error that led to it.</summary>
    public class CoreState
    {
        public CoreState(SystemCoreState name, ErrorData error = null)
        {
            Name = name;
            Error = error;
        }

        public SystemCoreState Name { get; private set; }

        public ErrorData Error { get; private set; }
    }

    public class CoreStateChangedEventArgs : EventArgs
    {
        public CoreStateChangedEventArgs(CoreState previousState, CoreState currentState, bool isCancelled)
        {
            PreviousState = previousState;
            CurrentState = currentState;
            IsCancelled = isCancelled;
        }

        public CoreState PreviousState { get; private set; }

        public CoreState CurrentState { get; private set; }

        /// <summary>Whether the user cancelled the connection.</summary>
        public bool IsCancelled { get; private set; }

        public ErrorData ErrData
        {
            get { return CurrentState.Error; }
        }
    }
}
