/*
 * Fetches the camera list from the server and replaces the local camera cache with it, but only
 * when the local key-info table has a camera entry. ShouldExecute checks the key-info table,
 * APICall starts the request with HandleOnCompleted as its callback, and ParseResult parses
 * Result.Value and rewrites the cache.
 */
namespace VELSANIA.Plugins.Survey.Core
{
    using System.Linq;
    using VELSANIA.Core;
    using VELSANIA.Core.DataProvider.Entity;
    using VELSANIA.Plugins.Common.KeyValues.Core.DataProvider.Entity;
    using VELSANIA.Plugins.Common.KeyValues.Core.Model;
    using VELSANIA.Plugins.Common.KeyValues.Core.Parser;

    public class GetCamerasCommand : APICommand
    {
        private string mLocalKeyInfosTableName;

        public GetCamerasCommand(string localKeyInfosTableName)
            : base()
        {
            this.APIName = "GetCameras";
            this.mLocalKeyInfosTableName = localKeyInfosTableName;
        }

        protected override bool ShouldExecute()
        {
            var localKeyInfosView = CoreManager.Instance.ServerDb.DbAccess.GetView<LocalKeyInfosView>(this.mLocalKeyInfosTableName);
            // Only a row with Category CameraCategory and Name Camera makes this return true; an
            // empty view returns false.
            if (localKeyInfosView.Any(k => k.Category == "CameraCategory" && k.Name == "Camera"))
            {
                return true;
            }

            return false;
        }

        protected override object APICall()
        {
            return LocationsKvEntity.Instance.GetCameras(null, this, this.HandleOnCompleted);
        }

        protected override void ParseResult()
        {
            var cameras = CameraDataParser.Instance.ParseCameras(this.Result.Value);

            // The table is emptied before saving, so cameras absent from the new response do not
            // stay in the cache.
            CoreManager.Instance.ServerDb.DbAccess.ClearTable<CamerasCacheTable>();
            CoreManager.Instance.ServerDb.DbAccess.SaveItems<CamerasCacheTable>(cameras, true);            
        }
    }
}
