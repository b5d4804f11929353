using System;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Alarm.Core.Model
{
    /// <summary>An active alarm of a location, as the server lists it.</summary>
    public class AlarmsCacheTable : BaseTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public string CategoryIcon { get; set; }

        /// <summary>The guid of the alarm's location.</summary>
        public string Location { get; set; }

        public string LocationName { get; set; }

        public DateTime GenerationTime { get; set; }

        public bool IsAcknowledged { get; set; }
    }

    public class AlarmDetailView : AlarmsCacheTable
    {
    }
}
