/*
 * Members a hosting remote-access screen exposes for initialization and refresh.
 */
namespace VELSANIA.Plugins.ServiceAccess.UI
{
    public interface IRemoteAccessFragment
    {
        void Initialize(string controllerId, string controllerName, string locationName, string macAddress);
        void ManualRefreshRemoteScreen();
    }
}
