using System;
using System.Collections.Generic;
using VELSANIA.Core.Database;
using VELSANIA.Core.Database.SQLite;
using System.Linq;
using VELSANIA.Core.Main.Setting.Model;

namespace VELSANIA.Plugins.ServiceAccess.Core.Model
{
	/// <summary>
	/// Rows are keyed by an auto-increment Key, so one controller Id can have many locations.
	/// </summary>
	public class ControllerLocationCacheTable: IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
        /// <summary>
        /// Gets or sets the key.
        /// </summary>
        /// <value>The key.</value>
		public Nullable<Int32> Key { set; get;}
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Id { set; get;}
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        public Int32 Index { set; get;}
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { set; get; }

		public Int32 GetTableVersion()
		{
			// Raising this version runs GetPreUpgradeScript from the stored version up to the new
			// one.
			return 4;
		}

		public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			// Upgrading from version 3 drops the table so it is recreated with the current
			// columns; cached rows are lost and must be refetched.
			if (oldVer == 3)
			{
				scripts.Add("DROP TABLE IF EXISTS ControllerLocationCacheTable;");
			}
			// Recurses one version at a time, e.g. 2 to 4 checks steps 2 and 3 and drops at step
			// 3.
			if (oldVer + 1 < newVer)
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
			
			return scripts;
		}
		
		public List<string> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
	
			return scripts;
		}

		public string GetOldTableName(Int32 oldVer)
		{
            return GetType().Name;
		}

        /// <summary>
        /// Gets a list of old table names
        /// </summary>
        /// <returns>List of table names</returns>
        public List<String> GetOldTableNames()
        {
            List<String> tableNames = new List<String>();
            // Every version maps to the same class name, so the list always holds exactly one
            // name.
            for (int i = GetTableVersion(); i > 0; --i)
            {
                var nextOldTableName = GetOldTableName(i);
                if (!tableNames.Contains(nextOldTableName))
                {
                    tableNames.Add(nextOldTableName);
                }
            }
            return tableNames;
        }
	}

	/// <summary>
	/// Id is the primary key, so a controller Id appears at most once.
	/// </summary>
	public class ControllersCacheTable:IUpgradableTable
	{
		[PrimaryKey]
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
		public string Id { set; get;}

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name { set; get;}

        /// <summary>
        /// Gets or sets a value indicating whether ServiceAccess support this controller.
        /// </summary>
		public bool ServiceAccess { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the controller supports WebBased service access.
        /// </summary>
        public bool IsServiceAccessWebBased { set; get; }

        /// <summary>
        /// Gets or sets the MAC address.
        /// </summary>
        public string MacAddress { set; get; }

        /// <summary>
        /// Ignored by SQLite; child rows go to their own tables and are not loaded with this row.
        /// </summary>
        [Ignore]
        /// <summary>
        /// Gets or sets the locations.
        /// </summary>
        /// <value>The locations.</value>
		public List<ControllerLocationCacheTable> Locations
		{
			set;
			get;
		}

        [Ignore]
        /// <summary>
        /// Gets or sets the applications.
        /// </summary>
        /// <value>The applications.</value>
		public List<ControllerApplicationCacheTable> Applications
		{
			set;
			get;
		}

		public Int32 GetTableVersion()
		{
			// Upgrading from version 1 drops and recreates this table; later steps add nothing.
			return 3;
		}

		public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			if (oldVer == 1)
			{
				scripts.Add("DROP TABLE IF EXISTS ControllersCacheTable");
			}
			// Walks each intermediate version, e.g. 1 to 3 gives one DROP from step 1.
			if (oldVer + 1 < newVer)
				scripts.AddRange(GetPreUpgradeScript(oldVer + 1, newVer));
					
			return scripts;
		}
		
		public List<string> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			return scripts;
		}

		public string GetOldTableName(Int32 oldVer)
		{
            return GetType().Name;
		}

        /// <summary>
        /// Gets a list of old table names
        /// </summary>
        /// <returns>List of table names</returns>
        public List<String> GetOldTableNames()
        {
            List<String> tableNames = new List<String>();
            for (int i = GetTableVersion(); i > 0; --i)
            {
                var nextOldTableName = GetOldTableName(i);
                if (!tableNames.Contains(nextOldTableName))
                {
                    tableNames.Add(nextOldTableName);
                }
            }
            return tableNames;
        }
	}

	public class ControllersView : IDbView
	{
		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		public string Id { set; get; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { set; get; }

        /// <summary>
        /// Gets or sets Location name
        /// </summary>
        /// <value>Location name as a string.</value>
        public string LocationName { set; get; }
        /// <summary>
        /// Gets or sets the location guid.
        /// </summary>
        /// <value>The location guid.</value>
		public string LocationGuid { set; get; }

        /// <summary>
        /// Gets or sets a value indicating whether the controller uses WebBased Service Access.
        /// </summary>
        public bool IsServiceAccessWebBased { set; get; }

        /// <summary>
        /// Gets or sets the MAC address.
        /// </summary>
        public string MacAddress { set; get; }

        /// <summary>
        /// Pairs application and location by equal Index, so a controller with more applications
        /// than locations drops the extra ones; controllers lacking either list or a known location
        /// or application are left out.
        /// </summary>
        public string GetQuery(params Object[] args)
		{
			// DISTINCT removes duplicate rows; results are ordered by location row id.
			return "SELECT DISTINCT c.id, a.Name, l.FullName AS LocationName, l.Guid AS LocationGuid, c.IsServiceAccessWebBased, c.MacAddress\n" +
                   "                     FROM ControllersCacheTable c\n" +
                   "                     INNER JOIN ControllerLocationCacheTable cl ON c.id = cl.id\n" +
                   "                     INNER JOIN LocationsCacheTable l ON cl.Location = l.Guid\n" +
                   "                     INNER JOIN ControllerApplicationCacheTable ca ON c.id = ca.id\n" +
                   "                     INNER JOIN ApplicationsCacheTable a ON ca.Application = a.Id\n" +
                   "                     WHERE c.ServiceAccess = 1 AND ca.[Index] = cl.[Index]\n" +
                   "                     ORDER BY l.Id asc";
		}
	}

    /// <summary>
    /// Key and value settings store with an auto-increment Id; UserState is never persisted.
    /// </summary>
    public class ServiceAccessSettingsTable: IDbTable, ISettings, IUpgradableTable
    {
		[PrimaryKey, AutoIncrement]
        /// <inheritdoc/>
        public Nullable<Int32> Id { set; get;}
		/// <inheritdoc/>
		public string KeyField { set; get;}
		/// <inheritdoc/>
		public string Value { set; get;}
		/// <inheritdoc/>
		[Ignore]
        public Object UserState { set; get;}

        public ServiceAccessSettingsTable()
        {
        }

        /// <summary>
        /// Id defaults to null so SQLite assigns it on insert.
        /// </summary>
        public ServiceAccessSettingsTable(string keyField,
                                string value,
                                Object userState,
                                Nullable<Int32> id = null)
        {
            this.Id = id;
            this.KeyField = keyField;
            this.Value = value;
            this.UserState = userState;
        }

		public Int32 GetTableVersion()
		{
			return 1;
		}

		public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();		
			return scripts;
		}
		
		public List<string> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			return scripts;
		}

        public string GetOldTableName(Int32 oldVer=-1)
        {
            return GetType().Name;
        }

        /// <summary>
        /// Gets a list of old table names
        /// </summary>
        /// <returns>List of table names</returns>
        public List<String> GetOldTableNames()
        {
            List<String> tableNames = new List<String>();
            for (int i = GetTableVersion(); i > 0; --i)
            {
                var nextOldTableName = GetOldTableName(i);
                if (!tableNames.Contains(nextOldTableName))
                {
                    tableNames.Add(nextOldTableName);
                }
            }
            return tableNames;
        }
    }

	/// <summary>
	/// Position list of application ids per controller; Index must match the location Index for the
	/// same slot.
	/// </summary>
	public class ControllerApplicationCacheTable: IUpgradableTable
	{
		[PrimaryKey, AutoIncrement]
		public Nullable<Int32> Key { set; get;}
		public string Id { set; get;}
		public Int32 Index { set; get;}
		public string Application { set; get; }

		public Int32 GetTableVersion()
		{
			return 1;
		}
		
		public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
		
			return scripts;
		}
		
		public List<string> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			return scripts;
		}
		
		public string GetOldTableName(Int32 oldVer)
		{
			return GetType().Name;
		}

        /// <summary>
        /// Gets a list of old table names
        /// </summary>
        /// <returns>List of table names</returns>
        public List<String> GetOldTableNames()
        {
            List<String> tableNames = new List<String>();
            for (int i = GetTableVersion(); i > 0; --i)
            {
                var nextOldTableName = GetOldTableName(i);
                if (!tableNames.Contains(nextOldTableName))
                {
                    tableNames.Add(nextOldTableName);
                }
            }
            return tableNames;
        }
	}

	public class ApplicationsCacheTable:IUpgradableTable
	{
		[PrimaryKey]
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
		public string Id { set; get;}

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
		public string Name { set; get;}

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
		public string Type { set; get;}

		public Int32 GetTableVersion()
		{
			return 1;
		}
		
		public List<String> GetPreUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();		
			return scripts;
		}
		
		public List<string> GetPostUpgradeScript(Int32 oldVer, Int32 newVer)
		{
			List<string> scripts = new List<string>();
			return scripts;
		}
		
		public string GetOldTableName(Int32 oldVer)
		{
            return GetType().Name;
		}

        /// <summary>
        /// Gets a list of old table names
        /// </summary>
        /// <returns>List of table names</returns>
        public List<String> GetOldTableNames()
        {
            List<String> tableNames = new List<String>();
            for (int i = GetTableVersion(); i > 0; --i)
            {
                var nextOldTableName = GetOldTableName(i);
                if (!tableNames.Contains(nextOldTableName))
                {
                    tableNames.Add(nextOldTableName);
                }
            }
            return tableNames;
        }
	}
}
