using VELSANIA.Core.TaskManager;
using VELSANIA.Plugins.Alarm.Core.Controller;

namespace VELSANIA.Plugins.Alarm.Core.Helpers
{
    public static class AlarmTaskExt
    {
        /// <summary>The app's one alarm task: it fetches the alarms while the session is connected.</summary>
        public static AlarmController GetAlarmTask(this TaskScheduler scheduler)
        {
            return scheduler.GetTask(() => new AlarmController());
        }
    }
}
