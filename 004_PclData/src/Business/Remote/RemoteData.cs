using Newtonsoft.Json;
using PclCommunication;
using PclCommunication.Response;
using PclData.Business.Core;
using PclData.Business.Database;
using PclData.Entities.TableInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PclData.Business.Remote
{
    /// <summary>
    /// Classe que actualiza los datos de la bd remota con la local
    /// </summary>
    public static class RemoteData
    {
        #region Delegados

        /// <summary>
        /// Delegado en el que informar que se han actualizado los datos,
        /// para que el cliente pueda realizar la accion pertinente.
        /// </summary>
        public delegate void DataUpdated(); 

        #endregion Delegados

        #region Public Methods
        /// <summary>
        /// Metodo para configurar la url de la que obtener la info de las tablas
        /// </summary>
        /// <param name="url"></param>
        public static void SetUrlCheckData(string url)
        {
            // Stored in a static field shared by every caller; when it is null or empty,
            // FetchTablesInfo returns null and CheckTableInfo does nothing.
            URL_CHECK_TABLES = url;
        }

        /// <summary>
        /// Metodo de la url a llamar para obtener la los datos de las tablas
        /// </summary>
        /// <param name="url"></param>
        public static void SetUrlFetchData(string url)
        {
            // Read only when FetchNewData builds its post, so it has to be set before
            // CheckTableInfo finds outdated tables.
            URL_FETCH_TABLE_DATA = url;
        }

        /// <summary>
        /// Comprueba las diferencias de tablas de la BD remota con la local.
        /// <para> Se recupera una lista que se comparará con las versiones locales </para>
        /// <para> Si se devuelven diferencias, se procede a llamar el metodo de actualizar los datos</para>
        /// </summary>
        /// <returns></returns>
        public static async Task CheckTableInfo()
        {
            // Remote table list, or null when the check url is unset.
            List<TableInfo> update = await FetchTablesInfo();
            // The local TableInfo rows take the remote versions only once their data is stored,
            // so a failed download leaves them outdated and the next check fetches them again.
            update = CompareTables(update);
            // The null-conditional makes a null list compare false, so no fetch happens.
            if (update?.Count > 0)
            {
                await FetchNewData(update);
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Metodo que actualiza los datos de las tablas que se les pasa, con sus datos correspondientes en remoto.
        /// </summary>
        /// <param name="toFetch">lista de tablas que se quieren actualizar</param>
        /// <returns></returns>
        private static async Task FetchNewData(List<TableInfo> toFetch)
        {
            // The post body is the list of outdated TableInfo entries, so the service receives the
            // names and versions that need rows.
            JSOnPost request = new JSOnPost(URL_FETCH_TABLE_DATA, toFetch);
            BatchResponse<JSOnList> response = await CommunicationAction.Call<BatchResponse<JSOnList>>(request);
            //Solo si tengo algo en la respuesta
            if (response?.Entities?.Count > 0)
            {
                // One connection for the whole batch, committed once after every table is
                // replaced.
                using (var db = new SQLiteData().GetDb())
                {
                    foreach (var item in response.Entities)
                    {
                        // Looks the name up in the map filled by Mapping.MapAssembly, so only
                        // names mapped there resolve to a type.
                        var type = Map.Mapping.GetTypeFromName(item.TypeName);
                        // Turns the JSON into an array of the mapped type, for example an array of
                        // that type with n elements for n rows; the as-cast gives null if the
                        // result is not an IList.
                        var list = JsonConvert.DeserializeObject(item.JSOnContent, type.MakeArrayType()) as IList;

                        // The table is emptied before the new rows are stored, so the rows
                        // received fully replace the local ones rather than merging with them.
                        Db.DeleteFromTable(item.TypeName, db);
                        Db.StoreList(list);
                        //actualizo con la version remota
                        Db.Delete<TableInfo>(t => t.TableName == item.TypeName);
                        // The old row is deleted by name and the remote entry is stored, so
                        // each table name keeps at most one TableInfo row.
                        Db.Store(toFetch.Find(t => t.TableName == item.TypeName));
                    }
                    // Commit is called on the shared connection once the loop has finished.
                    db.Commit();
                }

                // Raised only when the response held entities, and after the commit.
                OnDataUpdated?.Invoke();
            }
        }

        /// <summary>
        /// Metodo que compara las tablas devueltas de la BD remora con las locales.
        /// <para> compara sus versiones y devuelve la lista de tablas y versiones a actualizar</para>
        /// </summary>
        /// <param name="fetchedTables">Lista de tablas a comparar con las locales</param>
        private static List<TableInfo> CompareTables(List<TableInfo> fetchedTables)
        {
            // An empty list returns null here, but a null list gives a false comparison and goes
            // on to return an empty result.
            if (fetchedTables?.Count < 1)
            {
                return null;
            }

            var result = new List<TableInfo>();

            // The connection is opened here, so the counts below run on it.
            using (var db = new SQLiteData().GetDb())
            {
                //Cargamos los datos locales de cada entidad
                var localTables = Db.All<TableInfo>();

                //si no hay tablas remotas, no hacemos nada
                if (fetchedTables != null)
                {
                    //para cada tabla remota
                    foreach (TableInfo fetchedTable in fetchedTables)
                    {
                        //cargamos la tabla local
                        var localTable = localTables.Find(t => t.TableName == fetchedTable.TableName);

                        // The count is taken for every remote table, so a table whose version
                        // matches is still refreshed when it has no local rows.
                        var tableCountLocal = Db.CountFromTable(fetchedTable.TableName, db);

                        //Si la versión remota es superior hacemos cambios
                        // o si no tengo ningún registro en los datos locales
                        if (localTable == null || localTable.Version < fetchedTable.Version || tableCountLocal < 1)
                        {
                            // A table is marked when it has no local TableInfo row, has a lower
                            // version, or is empty; for example local 3 with remote 4 is marked,
                            // and local 4 with remote 4 and 10 rows is not.
                            result.Add(fetchedTable);
                        }
                    }
                }
                db.Commit();
            }

            return result;
        }

        /// <summary>
        /// Metodo que coge desde remoto una lista de datos de tablas y versiones
        /// </summary>
        /// <returns></returns>
        private static async Task<List<TableInfo>> FetchTablesInfo()
        {
            // Without a check url nothing is requested and the caller receives null.
            if (string.IsNullOrEmpty(URL_CHECK_TABLES)) return null;
            JSOnGet request = new JSOnGet(URL_CHECK_TABLES);
            BatchResponse<TableInfo> response = await CommunicationAction.Call<BatchResponse<TableInfo>>(request);
            // The response is not null-checked, so a null response makes this line throw.
            return response.Entities;
        }
        #endregion Private Methods

        #region Private Properties
        /// <summary>
        /// This event is private and has no add method in this class, so only code inside the class
        /// can attach handlers.
        /// </summary>
        private static event DataUpdated OnDataUpdated;

        /// <summary>
        /// Metodo de la url a llamar para obtener la info de las tablas
        /// </summary>
        private static string URL_CHECK_TABLES;

        /// <summary>
        /// Metodo de la url a llamar para obtener la los datos de las tablas
        /// </summary>
        private static string URL_FETCH_TABLE_DATA;
        #endregion Private Properties
    }
}
