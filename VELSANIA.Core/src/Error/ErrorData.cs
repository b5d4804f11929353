using System.Collections.Generic;

namespace VELSANIA.Core.Error
{
    /// <summary>Where an error comes from.</summary>
    public enum ErrorOrigin
    {
        APPLICATION,
        CONNECTION,
        SERVER
    }

    /// <summary>Connection errors of Machine.Connect (codes 4096 and up).</summary>
    public enum ExecutionErrorCodeConnectionCallback
    {
        CONNECTION_CALLBACK_ERROR_INVALID_URL = 4096,
        CONNECTION_CALLBACK_ERROR_SERVER_NOT_FOUND,
        CONNECTION_CALLBACK_ERROR_TIMEOUT,
        CONNECTION_CALLBACK_ERROR_LOGIN_FAILURE
    }

    /// <summary>Errors of a request to a server that was reachable before (codes 8192 and up).</summary>
    public enum ExecutionErrorCodeGeneralCallback
    {
        GENERAL_CALLBACK_ERROR_CONNECTION_FAILED = 8192
    }

    /// <summary>Errors of the server's API (codes 12288 and up).</summary>
    public enum ExecutionErrorCodeApi
    {
        API_CALLBACK_ERROR_NOT_SUPPORTED_VERSION = 12288,
        API_CALLBACK_ERROR_TIMEOUT,
        API_CALLBACK_ERROR_REQUEST_FAILED
    }

    public class ErrorData
    {
        public ErrorData(int code, ErrorOrigin origin = ErrorOrigin.APPLICATION, string message = null)
        {
            Code = code;
            Origin = origin;
            Message = message;
        }

        public ErrorOrigin Origin { get; private set; }

        public int Code { get; private set; }

        public string Message { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} {1} {2}", Origin, Code, Message);
        }
    }

    /// <summary>Turns error data into the text shown to the user.</summary>
    public class ErrorHelper
    {
        protected IDictionary<int, string> mMessageMap = new Dictionary<int, string>();

        /// <summary>"E" and the code for server and connection errors; empty for the app's own.</summary>
        public string GetErrorCodeInString(ErrorOrigin origin, int code)
        {
            return origin == ErrorOrigin.APPLICATION ? string.Empty : "E" + code;
        }

        public string GetErrorCodeInString(ErrorData errData)
        {
            return errData == null ? string.Empty : GetErrorCodeInString(errData.Origin, errData.Code);
        }

        public string GetErrorMessage(ErrorData errData, string defaultMessage)
        {
            string message;
            if (errData != null && mMessageMap.TryGetValue(errData.Code, out message))
            {
                return message;
            }
            return defaultMessage;
        }
    }
}

namespace VELSANIA.Core.Error.DeviceAuthorization
{
    /// <summary>Errors of the device authorization (codes 16384 and up).</summary>
    public enum ExecutionErrorCodeDeviceAuthorizationApi
    {
        DEVICE_AUTHORIZATION_ERROR_PENDING_AUTHORIZATION = 16384,
        DEVICE_AUTHORIZATION_ERROR_NOT_AUTHORIZED
    }
}
