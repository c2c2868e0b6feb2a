/*
 * Holds one shared SQLite connection, created lazily from the platform ISQLite service, and
 * table-existence checks.
 */
using System.Linq;
using CaldeNo.DepServices;
using CaldeNo.Helpers;
using SQLite;
using Xamarin.Forms;

namespace CaldeNo.Data.SQLite
{
    public class SQLiteMethods
    {
        public static SQLiteConnection GetConnection = null;
        /// <summary>
        /// The first access stores the connection in GetConnection; setting that field to null
        /// makes the next access fetch one again.
        /// </summary>
        public static SQLiteConnection Connection => GetConnection ?? (GetConnection = DependencyService.Get<ISQLite>().GetConnection());

        public static IQueryable<T> GetTable<T>(string tableName) where T : new()
        {
            if (!TableExists(tableName)) DebugMethods.WtLine("NO SUCH TABLE {0} (GET TABLE)", tableName);
            // Returns null instead of throwing when the table is missing.
            return TableExists(tableName) ? Connection.Table<T>().AsQueryable() : null;
        }

        public static bool TableExists(string tableName)
        {
            // ExecuteScalar gives null when sqlite_master has no table of that name.
            return Connection.CreateCommand("SELECT name FROM sqlite_master WHERE type='table' AND name = ?", tableName).ExecuteScalar<string>() != null;
        }
    }
}
