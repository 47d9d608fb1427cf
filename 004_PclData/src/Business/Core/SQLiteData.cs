using SQLite;
using Xamarin.Forms;

namespace PclData.Business.Core
{
    /// <summary>
    /// Gestión de la BD y connexion
    /// </summary>
    public class SQLiteData
    {
        /// <summary>
        /// Connecta con la BD
        /// </summary>
        /// <param name="dbPath"></param>
        public void Connect(string dbPath)
        {
            // The platform service comes from the Xamarin.Forms DependencyService, and when no
            // platform registers one, Connect quietly does nothing.
            var service = DependencyService.Get<ISQLiteData>();
            if (service == null) return;
            service.Connect(dbPath);
        }

        /// <summary>
        /// Devuelve la conexion a la bd
        /// </summary>
        /// <returns></returns>
        public SQLiteConnection GetDb()
        {
            var service = DependencyService.Get<ISQLiteData>();
            // Null when no platform service is registered.
            return service?.GetDb();
        }
    }
}
