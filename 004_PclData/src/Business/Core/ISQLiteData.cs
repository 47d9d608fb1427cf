/*
 * Declares a contract for connecting to a SQLite database path and returning its connection.
 */
using SQLite;

namespace PclData.Business.Core
{
    /// <summary>
    /// SQLite interface
    /// </summary>
    public interface ISQLiteData
    {
        void Connect(string dbPath);
        SQLiteConnection GetDb();
    }
}
