/*
 * Serializes all work on one sqlite-net connection by locking on it. A schema version per table is
 * kept in TableVersionTable, so InitializeOrUpgrade can tell a new table from an older layout. On
 * top of that sit typed reads, raw SQL, single-item writes and batch saves. Deletes and column
 * updates take their WHERE clauses from WhereCondition, with the values bound as parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace VELSANIA.Core.Database
{
    /// <summary>
    /// The project's access to one SQLite database file, over sqlite-net. Table names are the
    /// class names.
    /// </summary>
    public class BaseSQLiteDbAccess
    {
        /// <summary>The version of each table created through InitializeOrUpgrade.</summary>
        public class TableVersionTable
        {
            [PrimaryKey]
            public string TableName { get; set; }

            public int Version { get; set; }
        }

        private readonly SQLiteConnection mConnection;

        public BaseSQLiteDbAccess(string path)
        {
            mConnection = new SQLiteConnection(path);
            // Created first, so the version lookups in InitializeOrUpgrade always have their
            // table; sqlite-net's CreateTable leaves an existing table in place.
            mConnection.CreateTable<TableVersionTable>();
        }

        /// <summary>
        /// Creates the table, or brings an older one to GetTableVersion() with its pre scripts, a
        /// new table and its post scripts. A table found without a stored version counts as
        /// version 1.
        /// </summary>
        public void InitializeOrUpgrade<T>() where T : IUpgradableTable, new()
        {
            var table = new T();
            var name = typeof(T).Name;
            var newVersion = table.GetTableVersion();
            lock (mConnection)
            {
                var stored = mConnection.Find<TableVersionTable>(name);
                var oldVersion = stored != null ? stored.Version
                    : table.GetOldTableNames().Any(TableExists) ? 1 : 0;
                // The scripts, the table creation and the version row share one transaction. A
                // failing script rolls the step back, and the old version stays recorded for the
                // next attempt.
                mConnection.RunInTransaction(() =>
                {
                    // E.g. a stored 2 with GetTableVersion 3 runs the pre scripts (2, 3),
                    // CreateTable and the post scripts (2, 3), then stores 3. A fresh table (0),
                    // or one already at the new version, only runs CreateTable and stores the
                    // version. A stored version above the new one is overwritten without scripts.
                    var upgrade = oldVersion > 0 && oldVersion < newVersion;
                    if (upgrade)
                    {
                        table.GetPreUpgradeScript(oldVersion, newVersion).ForEach(s => mConnection.Execute(s));
                    }
                    // sqlite-net creates the table, or adds the columns of T it lacks, between the
                    // two script sets.
                    mConnection.CreateTable<T>();
                    if (upgrade)
                    {
                        table.GetPostUpgradeScript(oldVersion, newVersion).ForEach(s => mConnection.Execute(s));
                    }
                    mConnection.InsertOrReplace(new TableVersionTable { TableName = name, Version = newVersion });
                });
            }
        }

        public int GetTableVersion<T>()
        {
            // 0 when the table has never gone through InitializeOrUpgrade.
            var stored = mConnection.Find<TableVersionTable>(typeof(T).Name);
            return stored != null ? stored.Version : 0;
        }

        private bool TableExists(string name)
        {
            return mConnection.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE type = 'table' AND name = ?", name) > 0;
        }

        public List<T> GetAllItems<T>() where T : new()
        {
            lock (mConnection)
            {
                return mConnection.Table<T>().ToList();
            }
        }

        public int GetItemsCount<T>() where T : new()
        {
            lock (mConnection)
            {
                return mConnection.Table<T>().Count();
            }
        }

        public T Find<T>(object primaryKey) where T : new()
        {
            lock (mConnection)
            {
                // A null key returns the default without querying; a key with no matching row
                // gives null from sqlite-net's Find.
                return primaryKey == null ? default(T) : mConnection.Find<T>(primaryKey);
            }
        }

        public T Find<T>(Expression<Func<T, bool>> predicate) where T : new()
        {
            lock (mConnection)
            {
                return mConnection.Find(predicate);
            }
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            lock (mConnection)
            {
                return mConnection.Query<T>(sql, args);
            }
        }

        public List<T> GetView<T>(params object[] args) where T : IDbView, new()
        {
            // The args go to GetQuery to build the SQL text; they are not bound as parameters.
            return Query<T>(new T().GetQuery(args));
        }

        public int Execute(string sql, params object[] args)
        {
            lock (mConnection)
            {
                return mConnection.Execute(sql, args);
            }
        }

        public int Insert(object item)
        {
            lock (mConnection)
            {
                return mConnection.Insert(item);
            }
        }

        public int Update(object item)
        {
            lock (mConnection)
            {
                return mConnection.Update(item);
            }
        }

        public int InsertOrReplace(object item)
        {
            lock (mConnection)
            {
                return mConnection.InsertOrReplace(item);
            }
        }

        public int Delete(object item)
        {
            lock (mConnection)
            {
                return mConnection.Delete(item);
            }
        }

        public int Delete<T>(WhereCondition condition)
        {
            return MultipleDelete<T>(new List<WhereCondition> { condition });
        }

        /// <summary>Deletes the rows that match any of the conditions; none deletes nothing.</summary>
        public int MultipleDelete<T>(List<WhereCondition> conditions)
        {
            // Returns before building any SQL, since an empty list would leave nothing after
            // WHERE.
            if (conditions == null || conditions.Count == 0)
            {
                return 0;
            }
            // E.g. conditions ("A" = ? AND "B" = ?) and ("C" <> ?) on Item give DELETE FROM "Item"
            // WHERE ("A" = ? AND "B" = ?) OR ("C" <> ?), with the values for A, B and C bound in
            // that order.
            var sql = string.Format("DELETE FROM \"{0}\" WHERE {1}", typeof(T).Name, WhereCondition.ToSql(conditions));
            return Execute(sql, conditions.SelectMany(c => c.Values).ToArray());
        }

        public int UpdateColumns<T>(string column, object value, WhereCondition condition)
        {
            var sql = string.Format("UPDATE \"{0}\" SET \"{1}\" = ? WHERE {2}", typeof(T).Name, column, condition.ToSql());
            // The new value is bound first because its placeholder comes before the condition's
            // placeholders in the SQL.
            return Execute(sql, new[] { value }.Concat(condition.Values).ToArray());
        }

        /// <summary>Inserts the items, or replaces rows with the same key.</summary>
        public void SaveItems<T>(IEnumerable<T> items, bool runInTransaction = true)
        {
            lock (mConnection)
            {
                Action save = () =>
                {
                    foreach (var item in items)
                    {
                        // typeof(T) picks the mapping, so items of a derived runtime type are
                        // stored into T's table.
                        mConnection.InsertOrReplace(item, typeof(T));
                    }
                };
                // In one transaction, a failing item rolls back the whole batch; without one, the
                // rows written before the failure stay.
                if (runInTransaction)
                {
                    mConnection.RunInTransaction(save);
                }
                else
                {
                    save();
                }
            }
        }

        public int ClearTable<T>()
        {
            lock (mConnection)
            {
                return mConnection.DeleteAll<T>();
            }
        }
    }
}
