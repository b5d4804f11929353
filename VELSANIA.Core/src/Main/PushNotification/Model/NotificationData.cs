/*
 * Holds the data sent when registering a device for push, and the event arguments that report how
 * a registration went.
 */
using Common.Data;
using VELSANIA.Core.Error;

namespace VELSANIA.Core.Main.PushNotification
{
    public enum PushPlatform
    {
        Android,
        iOS
    }
}

namespace VELSANIA.Core.Main.PushNotification.Model
{
    /// <summary>A device's push registration: its token, device, platform and language.</summary>
    public class NotificationData
    {
        public string Id { get; set; }

        public string DeviceId { get; set; }

        public string Platform { get; set; }

        public string Language { get; set; }
    }

    public class RegisterEventArgs : BaseEventArgs
    {
        public RegisterEventArgs(object userState) : base(userState)
        {
        }

        public override string ToString()
        {
            // Gives the result state followed by the error data, joined by a space.
            return State + " " + ErrData;
        }
    }

    public class UnRegisterEventArgs : RegisterEventArgs
    {
        public UnRegisterEventArgs(object userState) : base(userState)
        {
        }
    }
}
