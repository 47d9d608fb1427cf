/*
 * Maps one prd_product row that holds only an id and a name. It has no foreign keys, so
 * LoadForeignKeys does nothing, and instances sort by prd_name.
 */
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class prd_product : IDatabaseEntity, IComparable<prd_product>
    {
        [PrimaryKey]
        public int? prd_id { get; set; }
        public string prd_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS prd_product (prd_id INTEGER PRIMARY KEY, prd_name TEXT)";

        public override string ToString()
        {
            // Falls back to a fixed label when prd_name is null, so ToString never returns null.
            return prd_name ?? "Todos";
        }

        public int GetId()
        {
            return prd_id.Value;
        }

        public void LoadForeignKeys()
        {
        }

        public int CompareTo(prd_product other)
        {
            return prd_name.CompareTo(other.prd_name);
        }
    }
}
