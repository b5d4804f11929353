using Android.OS;
using Common.Plugins;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;
using VELSANIA.UI;
using VELSANIA.UI.Main;
using VELSANIA.UI.Plugins;

namespace VELSANIA.Plugins.Alarm.UI
{
    /// <summary>
    /// The alarm screens, opened from the alarm notification: the detail of its one alarm, or the
    /// summary of the active alarms.
    /// </summary>
    [Plugin(CategoryName = "", Name = NAME)]
    public class AlarmUIPlugin : BaseUIPlugin
    {
        public const string NAME = "Alarm";

        public override string DisplayName
        {
            get { return AlarmStrings.Alarm_Plugin_DisplayName; }
        }

        /// <summary>The alarm notification is the way in; the plugin has no menu entry.</summary>
        public override bool IsVisible
        {
            get { return false; }
        }

        public override void HandleNotificationIntent(Bundle bundle)
        {
            var param = new PluginInvokeParam(AppState.Instance.CurrentActivity, BaseSlidingActivity.EChangeFragmentType.ADD_TO_BACK_STACK);
            if (bundle.GetInt(AlarmIntent.ALARM_TYPE) == AlarmIntent.ALARM_DETAIL)
            {
                SwitchContent(new AlarmDetailFragment(bundle), param);
            }
            else
            {
                SwitchContent(new AlarmSummaryFragment(), param);
            }
        }
    }
}
