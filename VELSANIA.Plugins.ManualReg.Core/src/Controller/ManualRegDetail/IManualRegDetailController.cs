/*
 * Contract for a controller that loads manual registration data on a poll or on demand, reports
 * loading and results through events, and exposes the stored last-update time.
 */
using System;

namespace VELSANIA.Plugins.ManualReg.Core.Controller.ManualRegDetail
{
    public interface IManualRegDetailController
    {
        event Action<object, ManualRegEventArgs> OnManualRegData;
        event Action<object> OnManualRegDataLoading;
        ManualRegSetting Settings { get; }

        void ClearAll();
        void StartDataPoll();
        void StopDataPoll();
        void GetData(bool refresh);
        void CancelRequests();
        DateTimeOffset GetLastUpdatedTimestamp();
    }
}
