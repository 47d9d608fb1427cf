using System;
using System.Collections.Generic;
using System.Linq;
using PclData.Business.Map;
using PclData.Entities;

namespace PclData.Business.Database
{
    /// <summary>
    /// Database Storage
    /// </summary>
    public static class DbContext
    {
        /// <summary>
        /// Instance of Storage
        /// </summary>
        public static Dictionary<Type, Dictionary<int, IDatabaseEntity>> Database;

        /// <summary>
        /// Rebuilds the whole cache from the database; any earlier contents are dropped. Must run
        /// before Add, which reads Database without a null check.
        /// </summary>
        public static void Init()
        {
            Database = new Dictionary<Type, Dictionary<int, IDatabaseEntity>>();

            if (Mapping.NameTypeMapping != null)
            {
                // Several names may map to the same type, so a type already seen is skipped and
                // loaded only once.
                foreach (var t in Mapping.NameTypeMapping.Values)
                {
                    if (!Database.ContainsKey(t))
                    {
                        // The bucket is created before loading because Add refuses any type
                        // without one.
                        Database.Add(t, new Dictionary<int, IDatabaseEntity>());

                        var list = Db.AllByType(t, false);
                        foreach (var obj in list)
                        {
                            // Each record from the database replaces any earlier one with the same
                            // id, so the last one read wins.
                            Add(obj as IDatabaseEntity, true);
                        }
                    }
                }
            }

            // Runs after every type is loaded so a record can resolve links to records of types
            // that were loaded after it.
            MapForeignObjects();
        }

        private static void MapForeignObjects()
        {
            if (Database != null)
            {
                foreach (Dictionary<int, IDatabaseEntity> values in Database.Values)
                {
                    foreach (IDatabaseEntity databaseEntity in values.Values)
                    {
                        databaseEntity.LoadForeignKeys();
                    }
                }
            }
        }

        /// <summary>
        /// Returns List by generic type
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <returns>List by generic type</returns>
        public static List<T> GetList<T>()
        {
            if (Database != null)
            {
                if (Database.ContainsKey(typeof(T)))
                {
                    // ReSharper disable once InconsistentNaming
                    var q = Database[typeof (T)].Values.ToList().Cast<T>();
                    // An empty bucket returns null, the same as a type that has no bucket.
                    if (q?.Count() > 0)
                    {
                        return q.AsEnumerable().ToList();
                    }
                }
            }

            // Callers must handle null here, unlike GetListLinq, which returns an empty list.
            return null;
        }

        /// <summary>
        /// Returns Object by Generic type
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="id">Id</param>
        /// <returns>Object by Generic type</returns>
        public static T GetObject<T>(int id)
        {
            if (Database != null)
            {
                if ((Database.ContainsKey(typeof(T))) && (Database[typeof(T)].ContainsKey(id)))
                {
                    // The cast throws if T is an interface or base type and the stored object is
                    // not assignable to it; lookup is by exact type only.
                    return (T)Database[typeof(T)][id];
                }
            }

            return default(T);
        }

        /// <summary>
        /// Returns Object by Type
        /// </summary>
        /// <param name="type">Type</param>
        /// <param name="id">Id</param>
        /// <returns>Object by Generic type</returns>
        public static object GetObjectByType(Type type, int id)
        {
            if (Database != null)
            {
                if ((Database.ContainsKey(type)) && (Database[type].ContainsKey(id)))
                {
                    return Database[type][id];
                }
            }

            return null;
        }

        /// <summary>
        /// Adds item on storage
        /// </summary>
        /// <param name="obj">Object</param>
        /// <param name="overwrite">Replace an existing item with the same id?</param>
        /// <returns>Added successfully?</returns>
        public static bool Add(IDatabaseEntity obj, bool overwrite = true)
        {
            // A null object gives id 0, but the key check below rejects it first.
            var id = obj?.GetId() ?? 0;
            // Keyed by the runtime type, so a subclass instance is stored only if that exact
            // subclass has a bucket.
            var key = obj?.GetType();

            if (key == null) return false;
            if (!Database.ContainsKey(key)) return false;

            if (Database[key].ContainsKey(id))
            {
                if (!overwrite) return false;
                // Replacing removes the old entry first because Dictionary.Add throws on a
                // duplicate key.
                Database[key].Remove(id);
            }

            Database[key].Add(id, obj);
            return true;
        }


        /// <summary>
        /// Returns List by generic type
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="action">Action</param>
        /// <returns>List by generic type</returns>
        public static List<T> GetListLinq<T>(System.Func<T, bool> action)
        {
            if (Database != null)
            {
                if (Database.ContainsKey(typeof(T)))
                {
                    // ReSharper disable once InconsistentNaming
                    var q = Database[typeof(T)].Values.ToList().Cast<T>();
                    if (q?.Count() > 0)
                    {
                        return q.Where(action).ToList();
                    }
                }
            }

            // Never returns null, even when the cache was never initialised.
            return new List<T>();
        }

        /// <summary>
        /// Returns Object by Generic type
        /// </summary>
        /// <typeparam name="T">Generic type</typeparam>
        /// <param name="action">Action</param>
        /// <returns>Object by Generic type</returns>
        public static T GetObjectLinq<T>(System.Func<T, bool> action)
        {
            if (Database != null)
            {
                if (Database.ContainsKey(typeof (T)))
                {
                    // ReSharper disable once PossibleMultipleEnumeration
                    return Database[typeof (T)].Values.ToList().Cast<T>().Where(action).FirstOrDefault();
                }
            }

            return default(T);
        }

    }
}
