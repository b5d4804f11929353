/*
 * Event data for ManualReg requests: besides the user state passed to the base class, it carries
 * the parsed table data and the read-only rows.
 */
using VELSANIA.Core;
using VELSANIA.Core.Database;
using VELSANIA.Plugins.ManualReg.Core.Model;
using VELSANIA.Plugins.ManualReg.Core.Parser;
using System.Collections.Generic;

namespace VELSANIA.Plugins.ManualReg.Core.Controller
{
    public class ManualRegEventArgs : BaseEventArgs
    {
        public ManualRegEventArgs(object userState) : base(userState) { }
        public ManualRegDataSet ManualRegTableData { get; set; }
        public List<ManualRegReadOnlyView> ReadOnlyData { get; set; }
    }

}
