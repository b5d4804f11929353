/*
 * Describes a database row holding a key with an optional category and category group, keyed by an
 * auto-incrementing id. It also supplies upgrade metadata: table version 1, empty pre- and
 * post-upgrade script lists, and the table names used by earlier versions.
 */
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using VELSANIA.Plugins.Common.KeyValues.Core.Model;

namespace VELSANIA.Plugins.Survey.Core.Model
{
    public class DashboardLocalKeyInfosTable : IDbTable, ILocalKeyInfos, IUpgradableTable
	{
		[PrimaryKey]
		[AutoIncrement]
		public int? Id { get; set; }
		public string Key { get; set; }
		public string KeyCategory { get; set; }
		public string KeyCategoryGroup { get; set; }
        public DashboardLocalKeyInfosTable()
		{
		}
		public DashboardLocalKeyInfosTable(string key)
		{
			Key = key;
		}
		/// <summary>
		/// A call with only a key binds to the one-parameter constructor, because C# prefers the
		/// overload without optional parameters.
		/// </summary>
		public DashboardLocalKeyInfosTable(string key, string keyCategory = null, string keyCategoryGroup = null)
		{
			Key = key;
			KeyCategory = keyCategory;
			KeyCategoryGroup = keyCategoryGroup;
		}

	    public List<string> GetPreUpgradeScript(int oldVer, int newVer)
	    {
	        var result = new List<string>();
	        return result;
	    }

	    public List<string> GetPostUpgradeScript(int oldVer, int newVer)
	    {
	        var result = new List<string>();
	        return result;
	    }

	    public int GetTableVersion()
	    {
	        return 1;
	    }

	    public string GetOldTableName(int oldVer = -1)
	    {
	        // Version 1 uses the class name; other versions use the runtime type name, which
	        // differs only for a subclass.
	        if (oldVer == 1) return nameof(DashboardLocalKeyInfosTable);

	        return GetType().Name;
	    }

	    public List<string> GetOldTableNames()
	    {
	        var result = new List<string>();

	        // Walks from the current version down to 1, skipping names already collected; with
	        // version 1 this yields one name.
	        for (var i = GetTableVersion(); i > 0; i--)
	        {
	            var value = GetOldTableName(i);

	            if (!result.Contains(value))
	            {
	                result.Add(value);
	            }
	        }

	        return result;
	    }
    }
}
