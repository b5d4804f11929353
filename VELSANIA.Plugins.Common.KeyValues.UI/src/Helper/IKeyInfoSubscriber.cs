using VELSANIA.Plugins.Common.KeyValues.Core.Controller;

namespace VELSANIA.Plugins.Common.KeyValues.UI.Helper
{
    /// <summary>
    /// A plugin whose screens show chosen key infos: it gives the key-info selector the
    /// controller that reads and stores its choice.
    /// </summary>
    public interface IKeyInfoSubscriber
    {
        IKeyInfoController GetKeyInfoController(object obj = null);
    }
}
