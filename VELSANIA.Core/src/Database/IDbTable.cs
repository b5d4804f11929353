using System.Collections.Generic;

namespace VELSANIA.Core.Database
{
    /// <summary>A row class stored as a table named after the class.</summary>
    public interface IDbTable
    {
    }

    /// <summary>A row class read from a query rather than a table.</summary>
    public interface IDbView
    {
        string GetQuery(params object[] args);
    }

    /// <summary>
    /// A table whose layout has versions; an older table is brought to GetTableVersion() by the
    /// pre scripts, the creation of the new table, then the post scripts.
    /// </summary>
    public interface IUpgradableTable
    {
        int GetTableVersion();

        List<string> GetPreUpgradeScript(int oldVer, int newVer);

        List<string> GetPostUpgradeScript(int oldVer, int newVer);

        string GetOldTableName(int oldVer = -1);

        List<string> GetOldTableNames();
    }
}
