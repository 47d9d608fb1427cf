/*
 * Maps one usr_user row with a name and a prm_id, and resolves that id to a prm_permission in
 * LoadForeignKeys. sal_sale and spv_supervisor each point at users twice, once as promoter and
 * once as supervisor.
 */
using PclData.Entities;
using SQLite;
using System;
using PclData;
using PclData.Business.Database;

namespace MiviTec.Database
{
    public class usr_user : IDatabaseEntity, IComparable<usr_user>
    {
        [PrimaryKey]
        public int? usr_id { get; set; }
        public int? prm_id { get; set; }
        public string usr_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS usr_user (usr_id INTEGER PRIMARY KEY, prm_id INTEGER, usr_name TEXT)";

        public prm_permission Permission;

        public override string ToString()
        {
            return usr_name ?? "Todos";
        }

        public int GetId()
        {
            return usr_id.Value;
        }

        public void LoadForeignKeys()
        {
            Permission = DbContext.GetObject<prm_permission>(prm_id.Value);
        }

        public int CompareTo(usr_user other)
        {
            // Orders by usr_name using culture-sensitive comparison. A null usr_name on this
            // instance throws NullReferenceException.
            return usr_name.CompareTo(other.usr_name);
        }
    }
}
