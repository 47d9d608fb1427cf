/*
 * Maps one sta_state row and links it upward to its reg_region; cty_city reaches a state through
 * sta_id. LoadForeignKeys fills Region, and sta_name drives both display and sorting.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class sta_state : IDatabaseEntity, IComparable<sta_state>
    {
        [PrimaryKey]
        public int? sta_id { get; set; }
        public int? reg_id { get; set; }
        public string sta_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS sta_state (sta_id INTEGER PRIMARY KEY, reg_id INTEGER, sta_name TEXT)";

        public reg_region Region;

        public override string ToString()
        {
            return sta_name ?? "Todos";
        }

        public int GetId()
        {
            return sta_id.Value;
        }

        public void LoadForeignKeys()
        {
            // A null reg_id makes Value throw InvalidOperationException before Region is assigned.
            Region = DbContext.GetObject<reg_region>(reg_id.Value);
        }

        public int CompareTo(sta_state other)
        {
            return sta_name.CompareTo(other.sta_name);
        }
    }
}
