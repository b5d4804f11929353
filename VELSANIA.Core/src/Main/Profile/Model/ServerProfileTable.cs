using VELSANIA.Core.Database;

namespace VELSANIA.Core.Main.Profile.Model
{
    /// <summary>A saved server profile: where to log in and, when SaveAuth is set, as whom.</summary>
    public class ServerProfileTable : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int? Id { get; set; }

        public string DisplayName { get; set; }

        public string Uri { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool SaveAuth { get; set; }
    }
}
