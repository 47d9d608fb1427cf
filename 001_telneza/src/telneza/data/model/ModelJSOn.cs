/*
 * Turns JSON text into rows of the model type registered for table_prefix and writes them to
 * SQLite with InsertOrReplace, so rows with an existing key are replaced. GetModels picks the type
 * and reads a single object or, when the text is wrapped in brackets, an array of that type.
 * initializeData writes through a connection the caller supplies. initializeDataSQLite opens its
 * own connection and wraps the writes in a transaction.
 */
using System;
using telneza.data.sqlite;
using Newtonsoft.Json;
using SQLite;

namespace telneza.data.model
{
    public class ModelJSOn
    {
        public ModelJSOn()
        {
            
        }

        public string json_data { get; set; }
        public string table_prefix { get; set; }

        private object GetModels()
        {
            var type = Model.getTableModelType(table_prefix);
            // false marks an unknown table prefix, and initializeData and initializeDataSQLite
            // skip it.
            if (type == null)
                return false;
            // Only the first and last characters are checked, e.g. "[{...},{...}]" is read as an
            // array and "{...}" as one object.
            if (this.json_data.StartsWith("[") && json_data.EndsWith("]"))
                type = type.MakeArrayType();
            return JsonConvert.DeserializeObject(this.json_data, type);
        }
        
        /// <summary>
        /// Uses the caller's connection and starts no transaction, so commit or rollback is left to
        /// the caller. An unknown prefix writes nothing and still returns true, and any exception
        /// returns false.
        /// </summary>
        public bool initializeData(SQLiteConnection conn)
        {
            try
            {
                var models = GetModels();
                if (models != null && !(models is bool))
                {
                    if (models.GetType().IsArray)
                        foreach (var oModel in models as object[])
                            conn.InsertOrReplace(oModel);
                    else
                        conn.InsertOrReplace(models);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The connection comes from SQLiteData.getDb and is disposed by the using block when the
        /// method leaves it.
        /// </summary>
        public bool initializeDataSQLite()
        {
            try
            {
                var models = GetModels();
                if (models != null && !(models is bool))
                {
                    var data = new SQLiteData();
                    using (var conn = data.getDb())
                    {
                        try
                        {
                            if(!conn.IsInTransaction)
                                conn.BeginTransaction();
                            if (models.GetType().IsArray)
                                foreach (var oModel in models as object[])
                                    conn.InsertOrReplace(oModel);
                            else
                                conn.InsertOrReplace(models);
                            if (conn.IsInTransaction)
                                conn.Commit();
                        }
                        catch (Exception)
                        {
                            // On failure the inserts are rolled back and the method returns false.
                            if (conn.IsInTransaction)
                                conn.Rollback();
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
