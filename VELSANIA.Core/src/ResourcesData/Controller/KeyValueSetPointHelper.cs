using VELSANIA.Core.Error;

namespace VELSANIA.Core.ResourcesData.Controller
{
    /// <summary>
    /// Tells whether a set point (a key value to write) can be edited now: unless offline editing
    /// is allowed, the session must be connected. ErrData holds the reason when it cannot, else
    /// null.
    /// </summary>
    public class KeyValueSetPointHelper
    {
        public KeyValueSetPointHelper(bool allowOfflineEditing)
        {
            if (!allowOfflineEditing && !CoreManager.Instance.Machine.IsConnected)
            {
                ErrData = new ErrorData((int)ExecutionErrorCodeGeneralCallback.GENERAL_CALLBACK_ERROR_CONNECTION_FAILED, ErrorOrigin.CONNECTION);
            }
        }

        public ErrorData ErrData { get; private set; }
    }
}
