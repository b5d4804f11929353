using VELSANIA.Core;
using VELSANIA.Plugins.Layer.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Controller
{
  /// <summary> Event arguments for LayerMainController</summary>
  public class LayerEventArgs:BaseEventArgs
  {
    /// <summary>Create a new instance</summary>
    /// <param name="userState">User state for the event</param>
    public LayerEventArgs(object userState) : base(userState)
    {
    }

    /// <summary>Layer table data</summary>
    public LayerDataSet LayerTableData { get; set; }
  }
}
