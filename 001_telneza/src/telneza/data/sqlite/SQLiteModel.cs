/*
 * Static data-access layer over SQLite-net that maps rows to types whose static TABLE_NAME field
 * names their table. Each operation takes a connection from SQLiteData inside one shared lock and
 * runs a command; every operation except InsertOrReplace disposes the connection when its using
 * block ends. The lookups by key, by property and by first row all route through
 * getObjectsByQuery. Failures are swallowed: list methods fall back to an empty list,
 * single-object lookups to default(T), counts to 0 or -1, and void methods return silently.
 */
using System.Collections.Generic;
using System;

using SQLite;
using System.Reflection;

namespace telneza.data.sqlite
{
    public static class SQLiteModel
    {
        private const string TABLE_NAME_FIELD = "TABLE_NAME";
        /// <summary>
        /// Shared by every method here, so only one thread at a time works with a connection
        /// through this class.
        /// </summary>
        private static readonly object collisionLock = new object();

        public static List<T> all<T>()
        {
            try
            {
                // A type without a TABLE_NAME field leaves field null, so the next line throws and
                // the catch returns an empty list.
                var field = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = field.GetValue(null).ToString();
                if (string.IsNullOrEmpty(table))
                {
                    return new List<T>();
                }

                lock (SQLiteModel.collisionLock)
                {
                    // A using block accepts a null connection, and db?. then yields a null
                    // command. With no registered platform database, this method therefore returns
                    // null rather than an empty list.
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(string.Format("select * from [{0}]", table));
                        return command?.ExecuteQuery<T>();
                    }
                }
            }
            catch (Exception ex)
            {
                return new List<T>();
            }
        }

        public static void clear<T>()
        {
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        if (db == null)
                            return;

                        // Deletes every row of T's table through SQLite-net's own mapping of T,
                        // without reading TABLE_NAME.
                        db.DeleteAll<T>();
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the first column of the first row as an int. A result of 0 comes back both for a
        /// genuine zero and for a missing connection or a failed query.
        /// </summary>
        public static int scalar(string query)
        {
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query);
                        if (command != null)
                        {
                            return command.ExecuteScalar<int>();
                        }

                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Works like the single-argument overload, with the ? placeholders in query bound to
        /// parameters in order.
        /// </summary>
        public static int scalar(string query, params object[] parameters)
        {
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query, parameters);
                        if (command != null)
                        {
                            return command.ExecuteScalar<int>();
                        }

                        return 0;
                    }
                }
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        public static List<T> query<T>(string query)
        {
            try
            {
                List<T> resultado = null;
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query);
                        // A missing connection leaves resultado null, which is returned as is;
                        // only an exception yields an empty list.
                        resultado = command?.ExecuteQuery<T>();
                    }

                    return resultado;
                }
            }
            catch (Exception ex)
            {
                return new List<T>();
            }
        }

        /// <summary>
        /// Returns the row count reported by ExecuteNonQuery, or -1 when there is no connection or
        /// the statement fails.
        /// </summary>
        public static int nonQuery(string query)
        {
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    int? resultado = null;
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query);
                        resultado = command?.ExecuteNonQuery();
                    }

                    return resultado.HasValue ? resultado.Value : -1;
                }
            }
            catch (Exception ex)
            {
                return -1;
            }
        }

        public static void delete<T>(object pk, string pkField = null)
        {
            try
            {
                var field = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = field.GetValue(null).ToString();
                if (!string.IsNullOrEmpty(table))
                {
                    // The default key column is the first three characters of the table name plus
                    // _id, so table Customer gives Cus_id. A table name shorter than three
                    // characters makes Substring throw, and the catch skips the delete.
                    var pkDefaultField = table.Substring(0, 3) + "_id";
                    lock (SQLiteModel.collisionLock)
                    {
                        using (var db = new SQLiteData().getDb())
                        {
                            // Closing brackets in pkField are doubled so the name stays inside the
                            // bracket-quoted identifier, and the key value is bound as a
                            // parameter.
                            var command = db?.CreateCommand(string.Format("delete from [{0}] where [{1}] = ?", table, string.IsNullOrEmpty(pkField) ? pkDefaultField : pkField.Replace("]", "]]")), pk);
                            if (command == null)
                                return;

                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns true only when SQLite-net reports exactly one row written. With no connection,
        /// result is null, so reading Value throws and the catch returns false.
        /// </summary>
        public static bool InsertOrReplace(object data)
        {
            try
            {
                int? result;
                lock (SQLiteModel.collisionLock)
                {
                    var db = new SQLiteData().getDb();
                    result = db?.InsertOrReplace(data);
                }

                return result.Value == 1;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public static T getFirst<T>()
        {
            try
            {
                var field = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = field.GetValue(null).ToString();
                if (string.IsNullOrEmpty(table))
                {
                    return default(T);
                }

                // No ORDER BY is added, so the first row is whichever row SQLite happens to return
                // first.
                var objects = getObjectsByQuery<T>(string.Format("select * from [{0}]", table));
                if (objects?.Count > 0)
                    return objects [0];
                
                return default (T);
            }
            catch (Exception ex)
            {
                return default (T);
            }
        }
        public static T getObject<T>(object pk, string pkField = null)
        {
            try
            {
                var field = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = field.GetValue(null).ToString();
                if (string.IsNullOrEmpty(table))
                {
                    return default(T);
                }

                var pkDefaultField = table.Substring(0, 3) + "_id";
                // Uses the same key-column rule as delete. A result comes back only when exactly
                // one row matches, so zero or several matches both give default(T).
                var objects = getObjectsByQuery<T>(string.Format("select * from [{0}] where [{1}] = ?", table, string.IsNullOrEmpty(pkField) ? pkDefaultField : pkField.Replace("]", "]]")), pk);
                if (objects?.Count == 1)
                    return objects[0];
                
                return default(T);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }
        public static T getObjectByProperty<T>(string field, object fieldValue, string orderBy = null)
        {
            List<T> objects = null;
            try
            {
                var typeField = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = typeField.GetValue(null).ToString();
                if (string.IsNullOrEmpty(table))
                {
                    return default(T);
                }

                // Closing brackets in field are doubled as in delete. orderBy is appended as raw
                // SQL text, so it must already be a valid ORDER BY expression, such as a column
                // name followed by desc.
                var query = string.Format("select * from [{0}] where [{1}] = ?", table, field?.Replace("]", "]]"));
                if (!string.IsNullOrEmpty(orderBy))
                {
                    query += string.Format(" order by {0}", orderBy);
                }

                // Returns a row only when exactly one row matches.
                objects = getObjectsByQuery<T>(query, fieldValue);
                if (objects?.Count == 1)
                    return objects[0];
                
                return default(T);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }
        public static List<T> getObjectsByProperty<T>(string field, object fieldValue, string orderBy = null)
        {
            try
            {
                var typeField = typeof(T).GetRuntimeField(TABLE_NAME_FIELD);
                var table = typeField.GetValue(null).ToString();
                if (string.IsNullOrEmpty(table))
                {
                    return new List<T>();
                }

                var query = string.Format("select * from [{0}] where [{1}] = ?", table, field?.Replace("]", "]]"));
                if (!string.IsNullOrEmpty(orderBy))
                {
                    query += string.Format(" order by {0}", orderBy);
                }

                // Unlike the single-object version, this returns every match, in orderBy order
                // when orderBy is given.
                return getObjectsByQuery<T>(query, fieldValue);
            }
            catch (Exception ex)
            {
                return new List<T>();
            }
        }
        public static T getObjectByQuery<T>(string query, params object[] parameters)
        {
            List<T> objects = null;
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query, parameters);
                        objects = command?.ExecuteQuery<T>();
                    }
                }

                // Zero or several rows both give default(T).
                if (objects?.Count == 1)
                    return objects[0];
                
                return default(T);
            }
            catch (Exception ex)
            {
                return default(T);
            }
        }
        public static List<T> getObjectsByQuery<T>(string query, params object[] parameters)
        {
            // This empty list is replaced by null when no connection is available, because
            // command?.ExecuteQuery then yields null.
            var objects = new List<T>();
            try
            {
                lock (SQLiteModel.collisionLock)
                {
                    using (var db = new SQLiteData().getDb())
                    {
                        var command = db?.CreateCommand(query, parameters);
                        objects = command?.ExecuteQuery<T>();
                    }
                }

                return objects;
            }
            catch (Exception ex)
            {
                return new List<T>();
            }
        }
    }
}
