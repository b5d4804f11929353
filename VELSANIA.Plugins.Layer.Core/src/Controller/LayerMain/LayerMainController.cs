/*
 * Loads key info on a background request thread and reports it to listeners on the respond thread.
 * The constructor initializes the shared LayerSetting instance. GetAllKeyInfo passes a request
 * param to a new KeyValuesController's AddCommand, stores the level in the param, and hands
 * GetAllKeyInfoAction and CancelAction to the request thread. The action runs the queued commands
 * in order, marks key info as loaded if commands ran without error, then builds key info from the
 * database and raises OnLayerKeyInfoData.
 */
using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Controller;
using VELSANIA.Plugins.Layer.Core.Model;

namespace VELSANIA.Plugins.Layer.Core.Controller.LayerMain
{
  /// <summary>Main logic for Layer Plugin</summary>
  public class LayerMainController:IRequestRespond
  {
    /// <summary>Occurs when getting key info data</summary>
    public EventHandler<KeyInfoEventArgs> OnLayerKeyInfoData;

    /// <summary>Create an instance of LayerMainController</summary>
    public LayerMainController()
    {
      Settings = LayerSetting.Instance;
      // Initialize returns early after its first call, so creating several controllers loads the
      // settings only once.
      Settings.Initialize();
    }

    /// <summary>Get Settings</summary>
    public LayerSetting Settings { get; private set; }

     /// <summary>Cancel all request for LayerMainController commands</summary>
    public void CancelRequests()
    {
      this.CancelPendingRequests();
    }

    /// <summary>Get key info</summary>
    /// <param name="level">KeyInfo level</param>
    public void GetAllKeyInfo(KeyInfoLevel level)
    {
      BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
      KeyValuesController controller = new KeyValuesController();
      controller.AddCommand(param);
      // Extra carries the level to GetAllKeyInfoAction, which casts it back to KeyInfoLevel.
      param.Extra = level;
      this.BeginInvokeOnRequestThread(GetAllKeyInfoAction, CancelAction, param);
    }

    private void GetAllKeyInfoAction(BackgroundThreadRequestParam param)
    {
      foreach (KeyValuePair<string, APICommand> command in param.Commands)
      {
        command.Value.Execute();
        // A cancelled command ends the action before the loaded flag is set or the event is
        // raised, so listeners hear nothing.
        if (command.Value.Result.IsCancelled)
          return;
      }

      // With no commands, or if any command failed, the loaded flag is left as it was, but the
      // event below still fires.
      if (param.Commands.Count > 0 && !param.HasError())
      {
        KeyValuesController.IsKeyInfoLoaded = true;
      }


      KeyInfoLevel level = (KeyInfoLevel)param.Extra;
      string[] pickListValuesBasedOn = { "Actual", "None" };
      KeyInfoEventArgs arg = new KeyInfoEventArgs(null);
      // Key info is read from the database whether or not the commands succeeded, so listeners get
      // whatever is stored.
      arg.KeyInfoData = KeyInfoData.ParseFromDb(null, level, pickListValuesBasedOn, "LayerProdCategory");
      this.BeginInvokeOnRespondThread(() =>
      {
        if (OnLayerKeyInfoData != null)
          OnLayerKeyInfoData(this, arg);
      });
    }


    private void CancelAction(BackgroundThreadRequestParam param)
    {
      param.CancelCommands();
    }
  }
}
