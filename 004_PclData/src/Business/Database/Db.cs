/*
 * Static data-access helpers over sqlite-net. The query methods share two paths. If a connection
 * is open and inside a transaction, the work runs on it directly, without locking. That is the
 * shared Conn, or the caller's connection for the two table-name methods. Otherwise the method
 * takes collisionLock, gets a fresh connection from SQLiteData.GetDb, runs the work and disposes
 * that connection. Results come back as counts, booleans or lists, and list queries can put a
 * blank item first.
 */
using PclData.Business.Core;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using static SQLite.SQLiteConnection;

namespace PclData.Business.Database
{
    /// <summary>
    /// Clase que gestiona la capa de datos
    /// </summary>
    public static class Db
    {
        #region Variables
        /// <summary>
        /// Shared connection, used only while it reports an open transaction; calls made inside
        /// that transaction skip the lock.
        /// </summary>
        private static SQLiteConnection Conn;
        /// <summary>
        /// Guards every path that opens its own connection, so through this class only one such
        /// short-lived connection is used at a time.
        /// </summary>
        private static readonly object collisionLock = new object();
        #endregion Variables

        #region Private Methods
        private static bool CheckConnection()
        {
            // False when Conn is null or not inside a transaction, which sends callers to the
            // locked path with a fresh connection.
            return Conn != null && Conn.IsInTransaction;
        }
        #endregion Private Methods

        #region Public Methods
        /// <summary>
        /// Counts the rows of a table given by name; a null or empty name returns 0 without
        /// touching the database.
        /// </summary>
        public static int CountFromTable(string tableName, SQLiteConnection conn = null)
        {
            if (string.IsNullOrEmpty(tableName)) return 0;
            // Double quotes in the name are doubled and the whole name is wrapped in quotes, so it
            // is read as one identifier: a name my"t becomes "my""t".
            var query = string.Format(@"select count(0) from ""{0}""", tableName.Replace("\"", "\"\""));
            // A caller's connection is used only while it is in a transaction; outside one, the
            // argument is ignored and replaced.
            if (conn != null && conn.IsInTransaction)
            {
                return conn.CreateCommand(query).ExecuteScalar<int>();
            }
            else
            {
                lock (collisionLock)
                {
                    // The parameter is overwritten with a fresh connection, which the using block
                    // disposes once the scalar has been read.
                    using (conn = new SQLiteData().GetDb())
                    {
                        return conn.CreateCommand(query).ExecuteScalar<int>();
                    }
                }
            }
        }

        public static bool DeleteFromTable(string tableName, SQLiteConnection conn = null)
        {
            // A null or empty name returns false and runs no statement.
            if (string.IsNullOrEmpty(tableName)) return false;
            var query = string.Format(@"delete from ""{0}""", tableName.Replace("\"", "\"\""));

            if (conn != null && conn.IsInTransaction)
            {
                // True once the delete has run, whatever the number of rows it emptied.
                return conn.CreateCommand(query).ExecuteNonQuery() >= 0;
            }
            else
            {
                lock (collisionLock)
                {
                    using (conn = new SQLiteData().GetDb())
                    {
                        return conn.CreateCommand(query).ExecuteNonQuery() >= 0;
                    }
                }
            }
        }

        /// <summary>
        /// Recupera todos los registros de una tabla
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="firstNull"></param>
        /// <returns></returns>
        public static List<T> All<T>(bool firstNull = false) where T : class, new()
        {
            List<T> list = null;
            if (CheckConnection())
            {
                list = Conn.Table<T>().ToList();
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        list = db.Table<T>().ToList();
                    }
                }
            }

            // The blank item is added after the read, so a table with 3 rows yields 4 items with
            // new T() at index 0; a null list stays null.
            if (firstNull && list != null) list.Insert(0, new T());
            return list;
        }

        /// <summary>
        /// Metodo para recuperar una lista de elementos con un type de forma dinamica
        /// </summary>
        /// <param name="type"></param>
        /// <param name="firstNull"></param>
        /// <returns></returns>
        public static IList AllByType(Type type, bool firstNull = false)
        {
            // Finds All<T>(bool) by its single bool parameter; MakeGenericMethod then throws if
            // type is not a class with a public parameterless constructor.
            MethodInfo operation = typeof(Db).GetRuntimeMethod("All", new[] { typeof(bool) });
            if (operation != null)
            {
                MethodInfo operationGeneric = operation.MakeGenericMethod(type);
                // The result is a List of the given type, returned as IList; null is returned only
                // when the method lookup fails.
                return operationGeneric.Invoke(null, new object[] { firstNull }) as IList;
            }

            return null;
        }

        /// <summary>
        /// Recupera solo el primer registro de una tabla
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T First<T>() where T : class, new()
        {
            // Because T is a class, FirstOrDefault gives null on an empty table.
            if (CheckConnection())
            {
                return Conn.Table<T>().FirstOrDefault();
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db.Table<T>().FirstOrDefault();
                    }
                }
            }
        }

        /// <summary>
        /// Vacía una tabla de BD
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static void Clear<T>()
        {
            if (CheckConnection())
            {
                Conn.DeleteAll<T>();
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        db.DeleteAll<T>();
                    }
                }
            }
        }

        /// <summary>
        /// The filter is a Func, not an Expression, so Where binds to LINQ to objects: every row of
        /// the table is read and then filtered in memory.
        /// </summary>
        public static List<T> QueryLinq<T>(Func<T, bool> action, bool firstNull = false) where T : class, new()
        {
            if (CheckConnection())
            {
                return QueryLinqAction(Conn.Table<T>().Where(action), firstNull);
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        // QueryLinqAction enumerates the lazy filter inside the using block,
                        // before the connection is disposed.
                        return QueryLinqAction(db.Table<T>().Where(action), firstNull);
                    }
                }
            }
        }

        /// <summary>
        /// Metodo para recuperar una lista de resultados
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query"></param>
        /// <returns></returns>
        private static List<T> QueryLinqAction<T>(IEnumerable<T> enumerable, bool firstNull) where T : class, new()
        {
            // The result is never null: a null input gives an empty list, or a list holding only
            // the blank item.
            var list = new List<T>();
            if (enumerable != null)
            {
                foreach (T item in enumerable)
                {
                    list.Add(item);
                }
            }

            if (firstNull) list.Insert(0, new T());

            return list;
        }

        /// <summary>
        /// Metodo para ejecutar un query sin retorno de elementos
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public static int NonQuery(string query)
        {
            if (CheckConnection())
            {
                // The null-conditional chain yields 0 when no command is created; otherwise it
                // returns the affected row count.
                return Conn?.CreateCommand(query)?.ExecuteNonQuery() ?? 0;
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db?.CreateCommand(query)?.ExecuteNonQuery() ?? 0;
                    }
                }
            }
        }

        /// <summary>
        /// Metodo para borrar un registro
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="action"></param>
        /// <returns></returns>
        public static bool Delete<T>(Expression<Func<T, bool>> action) where T : class, new()
        {
            if (CheckConnection())
            {
                // True only when exactly one row matched; deleting zero or several rows returns
                // false, although the matched rows are still removed.
                return Conn.Table<T>().Delete(action) == 1;
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db.Table<T>().Delete(action) == 1;
                    }
                }
            }
        }

        /// <summary>
        /// Metodo para guardar un objecto
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool Store(object data)
        {
            if (CheckConnection())
            {
                // InsertOrReplace inserts or overwrites by primary key, and any positive count is
                // reported as stored.
                return Conn.InsertOrReplace(data) > 0;
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db.InsertOrReplace(data) > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Metodo para guardar una lista de datos
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool StoreList(IList data)
        {
            if (CheckConnection())
            {
                // The true argument asks sqlite-net to wrap the inserts in its own transaction; an
                // empty list inserts nothing and returns false.
                return Conn.InsertAll(data, true) > 0;
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db.InsertAll(data, true) > 0;
                    }
                }
            }
        }

        /// <summary>
        /// Inserta o reemplaza un registro
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static bool InsertOrReplace(object data)
        {
            if (CheckConnection())
            {
                // Same call as Store, but here success means exactly one affected row.
                return Conn.InsertOrReplace(data) == 1;
            }
            else
            {
                lock (collisionLock)
                {
                    using (var db = new SQLiteData().GetDb())
                    {
                        return db.InsertOrReplace(data) == 1;
                    }
                }
            }
        } 
        #endregion Public Methods

    }
}
