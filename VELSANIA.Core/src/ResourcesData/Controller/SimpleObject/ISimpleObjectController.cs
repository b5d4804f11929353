using System;
using System.Collections.Generic;
using VELSANIA.Core.ResourcesData.Model;

namespace VELSANIA.Core.ResourcesData.Controller.SimpleObject
{
    /// <summary>
    /// Gives the objects of one kind that a key value can point to. GetData answers through the
    /// events: OnDataLoading when it starts, then OnData with the objects or OnDataFailed.
    /// </summary>
    public interface ISimpleObjectController
    {
        event EventHandler<SimpleObjectEventArgs> OnData;

        event EventHandler<SimpleObjectEventArgs> OnDataFailed;

        event Action<object> OnDataLoading;

        void GetData(string originId, string locationId);

        string GetCaption(SimpleObjectData data);

        string GetSubCaption(SimpleObjectData data);
    }

    public class SimpleObjectEventArgs : EventArgs
    {
        public SimpleObjectEventArgs(IEnumerable<SimpleObjectData> simpleObjects)
        {
            SimpleObjects = simpleObjects;
        }

        public IEnumerable<SimpleObjectData> SimpleObjects { get; private set; }
    }
}
