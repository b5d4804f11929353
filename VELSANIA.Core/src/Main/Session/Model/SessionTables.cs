using System;
using System.Collections.Generic;
using System.Linq;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Session.Model
{
    /// <summary>The farm's locations (houses, pens, climate zones) under their parents.</summary>
    public class LocationsCacheTable : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string Guid { get; set; }

        public string Origin { get; set; }

        public string DisplayName { get; set; }

        public string FarmName { get; set; }

        public string FullName { get; set; }

        public string Parent { get; set; }

        public string Type { get; set; }

        /// <summary>The query of the locations with the given guids, comma separated; it takes the guids as its arguments.</summary>
        public string GetQueryWithLocationIds(string locationIds)
        {
            return "SELECT * FROM LocationsCacheTable WHERE Guid IN (" + string.Join(",", locationIds.Split(',').Select(id => "?")) + ") ORDER BY Id";
        }
    }

    /// <summary>The units of the key values: their symbol and direction.</summary>
    public class UnitsTable : BaseTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Symbol { get; set; }

        public string Direction { get; set; }
    }

    /// <summary>The farm's active alarms, by the location they are raised at.</summary>
    public class AlarmsCacheTable : BaseTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        /// <summary>The guid of the alarm's location.</summary>
        public string Location { get; set; }

        public string LocationName { get; set; }

        public DateTime GenerationTime { get; set; }
    }
}
