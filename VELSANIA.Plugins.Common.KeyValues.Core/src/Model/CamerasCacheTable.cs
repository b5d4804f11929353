using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>The cameras of the farm's locations: the link (Uri) that shows each.</summary>
    public class CamerasCacheTable : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string LocationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Uri { get; set; }
    }
}
