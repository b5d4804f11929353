/*
 * Gives IUpgradableTable defaults for a table that has never changed layout: version 1, no upgrade
 * scripts, and its own runtime class name as the only old name.
 */
using System.Collections.Generic;

namespace VELSANIA.Core.Database
{
    /// <summary>A table with one layout so far (version 1): nothing to migrate.</summary>
    public abstract class BaseTable : IDbTable, IUpgradableTable
    {
        public virtual int GetTableVersion()
        {
            return 1;
        }

        public virtual List<string> GetPreUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        public virtual List<string> GetPostUpgradeScript(int oldVer, int newVer)
        {
            return new List<string>();
        }

        /// <summary>
        /// Ignores oldVer and returns the runtime class name, so InitializeOrUpgrade finds an
        /// unversioned table under its current name.
        /// </summary>
        public string GetOldTableName(int oldVer = -1)
        {
            return GetType().Name;
        }

        public List<string> GetOldTableNames()
        {
            return new List<string> { GetOldTableName() };
        }
    }
}
