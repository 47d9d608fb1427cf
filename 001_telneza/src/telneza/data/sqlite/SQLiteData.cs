/*
 * Forwards path lookup, connection retrieval and connect calls to the platform's ISQLiteData
 * implementation, fetched from DependencyService as the shared global instance. When no
 * implementation is registered, the getters return null and connect does nothing, so callers such
 * as SQLiteModel must handle a null connection.
 */
using Xamarin.Forms;

using SQLite;

namespace telneza.data.sqlite
{
    public class SQLiteData
    {
        #region GETTERS
        public string getPath ()
        {
            var target = DependencyService.Get<ISQLiteData>(DependencyFetchTarget.GlobalInstance);
            if (target == null)
                return null;

            return target.getPath ();
        }

        public SQLiteConnection getDb ()
        {
            var target = DependencyService.Get<ISQLiteData>(DependencyFetchTarget.GlobalInstance);
            if (target == null)
                return null;

            return target.getDb ();
        }

        public void connect (string dbPath)
        {
            var target = DependencyService.Get<ISQLiteData>(DependencyFetchTarget.GlobalInstance);
            if (target == null)
                return;

            target.connect (dbPath);
        }
        #endregion
    }
}
