/*
 * Turns error data into localized dialog text. The constructor registers messages for connection,
 * general, API and device-authorization error codes in the inherited map. The title overloads
 * combine a title with the code string that the base class builds.
 */
using VELSANIA.Core.Error;
using VELSANIA.Core.Error.DeviceAuthorization;
using VELSANIA.Core.Resources.Strings;

namespace VELSANIA.UI
{
    public class CommonErrorHelper : ErrorHelper
    {
        /// <summary>
        /// Each code is cast to int before it is used as a key. Because Add is used, a code that is
        /// already in the inherited map makes the constructor throw.
        /// </summary>
        public CommonErrorHelper()
        {
            mMessageMap.Add((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_INVALID_URL, Strings.Login_ConnectionFail_InvalidSystemAddress);
            mMessageMap.Add((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_SERVER_NOT_FOUND, Strings.Login_ConnectionFail_ConnectionNotFound);
            mMessageMap.Add((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_TIMEOUT, Strings.Login_ConnectionFail_ConnectionTimeoutNew);
            mMessageMap.Add((int)ExecutionErrorCodeConnectionCallback.CONNECTION_CALLBACK_ERROR_LOGIN_FAILURE, Strings.Connection_NotAuthorized);
            mMessageMap.Add((int)ExecutionErrorCodeGeneralCallback.GENERAL_CALLBACK_ERROR_CONNECTION_FAILED, Strings.Login_ConnectionFail_InvalidServer);
            mMessageMap.Add((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_NOT_SUPPORTED_VERSION, Strings.Login_NotSupportedVersion);
            mMessageMap.Add((int)ExecutionErrorCodeApi.API_CALLBACK_ERROR_TIMEOUT, Strings.ApiCallTimeOut);
            mMessageMap.Add((int)ExecutionErrorCodeDeviceAuthorizationApi.DEVICE_AUTHORIZATION_ERROR_PENDING_AUTHORIZATION, Strings.DeviceAuthorization_PendingAuthorization);
            mMessageMap.Add((int)ExecutionErrorCodeDeviceAuthorizationApi.DEVICE_AUTHORIZATION_ERROR_NOT_AUTHORIZED, Strings.DeviceAuthorization_NotAuthorized);
        }

        /// <summary>
        /// A null error falls back to the generic error title. Otherwise the call is forwarded with
        /// the error's origin and code.
        /// </summary>
        public string GetErrorTitle(ErrorData errData)
        {
            if(errData != null)
            {
                return GetErrorTitle(errData.Origin, errData.Code);
            }
            else
            {
                return Strings.App_Dialog_Error_Title;
            }
        }

        public string GetErrorTitle(ErrorOrigin errOrigin, int errCode)
        {
            string errCodeInString = GetErrorCodeInString(errOrigin, errCode);

            // APPLICATION-origin errors never show their code. For other origins the title
            // becomes, for example, "<error title>: X" when the code string is "X".
            if (string.IsNullOrEmpty(errCodeInString) || (errOrigin == ErrorOrigin.APPLICATION))
            {
                return Strings.App_Dialog_Error_Title;
            }
            else
            {
                return string.Format("{0}: {1}", Strings.App_Dialog_Error_Title, errCodeInString);
            }
        }

        /// <summary>
        /// Uses the caller's title instead of the generic one. With code string "X", title "T"
        /// gives "T: X", and an empty title gives "X". An empty code string returns the title
        /// unchanged, even when that title is empty.
        /// </summary>
        public string GetErrorTitle(ErrorData errData, string title)
        {
            string errCodeInString = GetErrorCodeInString(errData);

            if (string.IsNullOrEmpty(errCodeInString))
            {
                return title;
            }
            else if (string.IsNullOrEmpty(title))
            {
                return string.Format("{0}", errCodeInString);
                       
            }
            else
            {
                return string.Format("{0}: {1}", title, errCodeInString);
            }
        }

        /// <summary>
        /// Resolves the string through the application stored by AppState.OnCreate. That method
        /// must have run first, or Application is null.
        /// </summary>
        protected string GetString(int id)
        {
            return AppState.Instance.Application.GetString(id);
        }
    }
}
