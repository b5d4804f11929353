/*
 * Carries the key-value rows that a dashboard fetch delivers, on top of the base event arguments.
 */
using VELSANIA.Plugins.Survey.Core.Model;
using System.Collections.Generic;

namespace VELSANIA.Plugins.Survey.Core.Controller
{
    public class DashboardEventArgs : VELSANIA.Core.BaseEventArgs
    {
        public List<KeyValueDataSet> KeyValueData;

        public DashboardEventArgs(object userState)
            : base(userState)
        {
        }
    }
}
