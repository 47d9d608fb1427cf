using PclData.Business.Core;
using PclData.Business.Map;
using PclData.Business.Remote;
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace PclData.Business.Init
{
    /// <summary>
    /// Clase para inicializar la BD y mappings
    /// </summary>
    public static class Initialization
    {
        /// <summary>
        /// Metodo de inicialización de BD
        /// </summary>
        /// <param name="assembly">Assembly</param>
        /// <param name="namespaces">Namespace de las clases a mappear</param>
        /// <param name="databaseName">Nombre de la BD</param>
        public async static Task Initialize(Assembly assembly, string[] namespaces, string databaseName)
        {
            // The database connects before mapping, because MapAssembly runs CREATE statements
            // through Db.NonQuery.
            new SQLiteData().Connect(databaseName);
            foreach (string path in namespaces)
            {
                // Each namespace is mapped in turn; types already in the map are skipped, so
                // overlapping namespaces add each name only once.
                Mapping.MapAssembly(assembly, path);
            }
            // The remote check runs after mapping, because FetchNewData resolves the table names
            // through Mapping.
            await RemoteData.CheckTableInfo();
        }
    }
}
