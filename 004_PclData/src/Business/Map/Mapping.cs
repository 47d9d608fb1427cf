using PclData.Business.Core;
using PclData.Business.Database;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PclData.Business.Map
{
    /// <summary>
    /// Clase para gestionar la creación de tablas y mapping de JSOn --> Type
    /// </summary>
    public static class Mapping
    {
        /// <summary>
        /// Diccionario con Name <-> Type 
        /// </summary>
        internal static Dictionary<string, Type> NameTypeMapping;

        /// <summary>
        /// Mapeado de todas las clases de un namespace determinado
        /// </summary>
        /// <param name="assembly"></param>
        public static void MapAssembly(Assembly assembly, string namespacePath)
        {
            // Created on the first call and kept afterwards, so later calls add to the same map.
            if (NameTypeMapping == null)
            {
                NameTypeMapping = new Dictionary<string, Type>();
            }

            using (var db = new SQLiteData().GetDb())
            {
                foreach (Type type in assembly.ExportedTypes)
                {
                    // This is a substring test rather than an exact match, so nested namespaces
                    // also match; a type with no namespace would throw here.
                    if (type.Namespace.Contains(namespacePath))
                    {
                        MapType(type, db);
                    }
                }

                // TableInfo is always mapped, whatever namespaces were given, because
                // CompareTables reads and writes it.
                MapType(typeof(Entities.TableInfo.TableInfo), db);
                db.Commit();
            }
        }

        /// <summary>
        /// Metodo que mappea cada type que se pasa con su definicion
        /// </summary>
        /// <param name="type"></param>
        private static void MapType(Type type, SQLiteConnection conn)
        {
            // Keys are short type names, so two types with the same name in different namespaces
            // map only the first one seen.
            if (!NameTypeMapping.ContainsKey(type.Name))
            {
                var tableDefinition = GetTableDefinition(type);
                // A type without the static SQLITE_TABLE_DEFINITION field is neither mapped nor
                // created.
                if (!string.IsNullOrEmpty(tableDefinition))
                {
                    NameTypeMapping.Add(type.Name, type);
                    Db.NonQuery(tableDefinition);
                }
            }
        }

        /// <summary>
        /// Metodo que obtiene el texto de creacion con la sentencia SQL
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static string GetTableDefinition(Type type)
        {
            // Reads the public static field as text through GetRuntimeField, giving null when the
            // field or its value is missing.
            return type?.GetRuntimeField(@"SQLITE_TABLE_DEFINITION")?.GetValue(null)?.ToString();
        }

        /// <summary>
        /// metodo que busca el tipo del string que se le pasa
        /// </summary>
        /// <param name="typeName">nameof(TYPE)</param>
        /// <returns></returns>
        public static Type GetTypeFromName(string typeName)
        {
            Type type = null;
            // An unknown name gives null rather than throwing.
            NameTypeMapping.TryGetValue(typeName, out type);
            return type;
        }
    }
}
