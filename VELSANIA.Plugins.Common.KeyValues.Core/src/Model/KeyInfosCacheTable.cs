using System.Collections.Generic;
using VELSANIA.Core.Database;

namespace VELSANIA.Plugins.Common.KeyValues.Core.Model
{
    /// <summary>
    /// The key infos of the server: Id is "Category/Name", Name the server's key names
    /// separated by spaces.
    /// </summary>
    public class KeyInfosCacheTable : BaseTable
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string DisplayName { get; set; }

        public string DisplayGroup { get; set; }

        public string DisplayCategory { get; set; }

        /// <summary>"Actual", "None", …</summary>
        public string KeyValueType { get; set; }

        public bool Advanced { get; set; }

        public bool ReadOnly { get; set; }
    }

    /// <summary>A key info offered for selection.</summary>
    public class KeyInfoItem
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Category { get; set; }

        public string DisplayName { get; set; }

        public string DisplayGroup { get; set; }

        public string DisplayCategory { get; set; }

        public string KeyValueType { get; set; }

        public bool Advanced { get; set; }

        public bool IsSelected { get; set; }
    }

    /// <summary>The key infos that a table of chosen keys (args[0], an ILocalKeyInfos table) names, in its order.</summary>
    public class LocalKeyInfosView : KeyInfoItem, IDbView
    {
        public int LocalId { get; set; }

        public string GetQuery(params object[] args)
        {
            return string.Format(@"SELECT ki.Id, ki.Name, ki.Category, ki.DisplayName, ki.DisplayGroup, ki.DisplayCategory,
                ki.KeyValueType, ki.Advanced, l.Id AS LocalId
                FROM ""{0}"" l INNER JOIN KeyInfosCacheTable ki ON ki.Id = l.Key ORDER BY l.Id", args[0]);
        }
    }
}
