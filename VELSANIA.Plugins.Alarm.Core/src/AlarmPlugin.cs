using System.Globalization;
using Common.Plugins;
using VELSANIA.Plugins.Alarm.Core.Resources.Strings;

namespace VELSANIA.Plugins.Alarm.Core
{
    /// <summary>The alarm core as the plugin host sees it: it keeps the alarm texts in the app's language.</summary>
    [Plugin(Name = "AlarmCore", CategoryName = "")]
    public class AlarmPlugin : BasePlugin
    {
        public override void UpdateLocale(string locale)
        {
            AlarmStrings.Culture = new CultureInfo(locale);
        }
    }
}
