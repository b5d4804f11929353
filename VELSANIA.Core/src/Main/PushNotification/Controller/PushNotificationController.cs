/*
 * Sends a device's push registration to the server as a POST of its JSON form to DEVICES_PATH.
 * RegisterDevice builds a RegisterDeviceCommand on the request thread and runs it there to
 * completion. It then turns the command's result into RegisterEventArgs and raises
 * OnRegisteredDevice on the respond thread. The nested Entity does the HTTP send, while the
 * command keeps the data and passes itself as user state with HandleOnCompleted as the completion
 * handler.
 */
using System;
using Common.Data;
using Newtonsoft.Json.Linq;
using VELSANIA.Core.DataProvider.Entity;
using VELSANIA.Core.DataProvider.Net;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.PushNotification.Model;

namespace VELSANIA.Core.Main.PushNotification.Controller
{
    /// <summary>Registers the device's push token with the server.</summary>
    public class PushNotificationController : IRequestRespond
    {
        public const string DEVICES_PATH = "wa/api/push/devices";

        private class RegisterDeviceCommand : APICommand
        {
            private class Entity : BaseEntity
            {
                public object Register(NotificationData data, object userState, OnRequestCompleted handler)
                {
                    // The whole NotificationData object is serialized with Newtonsoft into the
                    // request body.
                    return Send("POST", DEVICES_PATH, JObject.FromObject(data).ToString(), userState, handler);
                }
            }

            private readonly NotificationData mData;

            public RegisterDeviceCommand(NotificationData data)
            {
                APIName = "RegisterDevice";
                mData = data;
            }

            protected override object APICall()
            {
                return new Entity().Register(mData, this, HandleOnCompleted);
            }
        }

        public event EventHandler<RegisterEventArgs> OnRegisteredDevice;

        public event EventHandler<UnRegisterEventArgs> OnUnRegisteredDevice;

        /// <summary>Sends the registration in the background; OnRegisteredDevice tells how it went.</summary>
        public void RegisterDevice(NotificationData data)
        {
            this.BeginInvokeOnRequestThread(() =>
            {
                var command = new RegisterDeviceCommand(data);
                command.Execute();
                // Success maps to Succeeded and anything else to Failed, and the command's error
                // is carried along for the handler.
                var args = new RegisterEventArgs(this)
                {
                    State = command.Result.IsSuccess ? ResultState.Succeeded : ResultState.Failed,
                    ErrData = command.Result.Error
                };
                this.BeginInvokeOnRespondThread(() => OnRegisteredDevice?.Invoke(this, args));
            });
        }
    }
}
