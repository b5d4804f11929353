/*
 * Defines how a view drives layer detail data: subscribing to loading and data events, starting or
 * stopping polling, loading on demand with or without a refresh, cancelling pending requests and
 * reading the last update time.
 */
using System;
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Core.Helpers;
using VELSANIA.Core.Main.Security.Controller;
using VELSANIA.Core.States;
using VELSANIA.Plugins.Common.KeyValues.Core.Controller;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;
using VELSANIA.Plugins.Layer.Core.Model;
using VELSANIA.Plugins.Layer.Core.Parser;
using Common.System;

namespace VELSANIA.Plugins.Layer.Core.Controller.LayerDetail
{
    public interface ILayerDetailController
    {
        event Action<object, LayerEventArgs> OnLayerData;
        event Action<object> OnLayerDataLoading;

        LayerSetting Settings { get; }

        void ClearAll();
        void StartDataPoll();
        void StopDataPoll();
        void GetData(bool refresh);
        void CancelRequests();
        DateTimeOffset GetLastUpdatedTimestamp();
    }
}
