using System;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.History.Core.Controller
{
    /// <summary>The batches of the farm's locations: when each started and its day number.</summary>
    public class BatchesCacheTable : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string LocationGuid { get; set; }

        public DateTime GenerationTime { get; set; }

        public int DayNo { get; set; }
    }
}
