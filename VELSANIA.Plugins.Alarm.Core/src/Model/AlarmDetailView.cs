using VELSANIA.Core.Main.Session.Model;

namespace VELSANIA.Plugins.Alarm.Core.Model
{
    /// <summary>An active alarm of a location, as the server lists it.</summary>
    public class AlarmDetailView : AlarmsCacheTable
    {
    }
}
