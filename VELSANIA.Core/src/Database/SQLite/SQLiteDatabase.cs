using System.IO;
using VELSANIA.Core.Database;

namespace VELSANIA.Core.Database.SQLite
{
    /// <summary>
    /// One SQLite database file of the app (the app's own, or the connected server's).
    /// </summary>
    public class SQLiteDatabase
    {
        public SQLiteDatabase(string folder, string fileName)
        {
            Directory.CreateDirectory(folder);
            DbAccess = new BaseSQLiteDbAccess(Path.Combine(folder, fileName));
        }

        public BaseSQLiteDbAccess DbAccess { get; private set; }
    }
}
