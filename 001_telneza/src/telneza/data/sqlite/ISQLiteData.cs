using SQLite;

namespace telneza.data.sqlite
{
    /// <summary>
    /// The platform's database access, registered with DependencyService and reached through
    /// SQLiteData.
    /// </summary>
    public interface ISQLiteData
    {
        /// <summary>
        /// Path of the opened database, null before connect.
        /// </summary>
        string getPath();
        /// <summary>
        /// Opens (or creates) the database file named by dbPath under the app's folder.
        /// </summary>
        void connect(string dbPath);
        /// <summary>
        /// A connection to the database given to connect; SQLiteModel disposes it after each use.
        /// </summary>
        SQLiteConnection getDb();
    }
}
