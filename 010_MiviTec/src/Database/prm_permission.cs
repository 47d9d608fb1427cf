/*
 * Maps one prm_permission row, an id and a name, which usr_user resolves through its prm_id. It
 * references no other table, so LoadForeignKeys is empty.
 */
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class prm_permission : IDatabaseEntity, IComparable<prm_permission>
    {
        [PrimaryKey]
        public int? prm_id { get; set; }
        public string prm_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS prm_permission (prm_id INTEGER PRIMARY KEY, prm_name TEXT)";

        public override string ToString()
        {
            return prm_name ?? "Todas";
        }

        public int GetId()
        {
            return prm_id.Value;
        }

        public void LoadForeignKeys()
        {
        }

        public int CompareTo(prm_permission other)
        {
            // Orders by name using culture-sensitive comparison. A null prm_name on this instance
            // throws NullReferenceException.
            return prm_name.CompareTo(other.prm_name);
        }
    }
}
