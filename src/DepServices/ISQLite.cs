/*
 * Platform service contract whose GetConnection supplies an SQLite connection.
 */
using SQLite;

namespace CaldeNo.DepServices {
    public interface ISQLite {
        SQLiteConnection GetConnection();
    }
}
