using System;
using System.Collections.Generic;
using VELSANIA.Core;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.ServiceAccess.Core.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Controller
{
    /// <summary>
    /// Main logic of the service access summary: the controllers that have service access
    /// </summary>
    public class ServiceAccessMainController : IRequestRespond
    {
        #region Constructors
        public ServiceAccessMainController()
        {
            Settings = ServiceAccessSetting.Instance;
            Settings.Initialize();
        }
        #endregion

        #region Events
        // Raise when the list of controllers is ready
        public event EventHandler<ControllersEventArgs> OnControllersData;

        // Raise when we start to get the list of controllers
        public event Action OnControllersDataLoading;
        #endregion

        #region Properties
        public ServiceAccessSetting Settings { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// With refresh the locations, applications and controllers are fetched first; without it
        /// the cached ones are read.
        /// </summary>
        public void GetAllControllers(bool refresh)
        {
            BackgroundThreadRequestParam param = new BackgroundThreadRequestParam();
            if (refresh)
            {
                SecurityAccessController.AddCommand(param);
                new KeyValuesController().AddCommand(param);
                param.Commands.Add("GetApplicationsCommand", new GetApplicationsCommand());
                param.Commands.Add("GetControllersCommand", new GetControllersCommand());
            }
            this.BeginInvokeOnRequestThread<BackgroundThreadRequestParam>(GetAllControllersAction, CancelAction, param);
        }

        public void CancelRequests()
        {
            this.CancelPendingRequests();
        }
        #endregion

        #region Private methods
        // This function will run in background thread
        private void GetAllControllersAction(BackgroundThreadRequestParam param)
        {
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnControllersDataLoading != null)
                {
                    OnControllersDataLoading();
                }
            });

            foreach (KeyValuePair<string, APICommand> each in param.Commands)
            {
                each.Value.Execute();
                if (each.Value.Result.IsCancelled) return; // We can not continue further when command was cancelled
            }

            ControllersEventArgs args = new ControllersEventArgs(this);
            args.Controllers = CoreManager.Instance.ServerDb.DbAccess.GetView<ControllersView>();
            args.State = param.GetState();
            args.ErrData = param.GetErrorData();
            this.BeginInvokeOnRespondThread(() =>
            {
                if (OnControllersData != null)
                {
                    OnControllersData(this, args);
                }
            });
        }

        private void CancelAction(BackgroundThreadRequestParam param)
        {
            param.CancelCommands();
        }
        #endregion
    }
}
