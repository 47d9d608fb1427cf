/*
 * Maps one reg_region row, the top of the chain that sta_state, cty_city, are_area and stn_station
 * build through their LoadForeignKeys methods. It references no other table, so its own
 * LoadForeignKeys is empty.
 */
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class reg_region : IDatabaseEntity, IComparable<reg_region>
    {
        [PrimaryKey]
        public int? reg_id { get; set; }
        public string reg_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS reg_region (reg_id INTEGER PRIMARY KEY, reg_name TEXT)";

        public override string ToString()
        {
            return reg_name ?? "Todas";
        }

        public int GetId()
        {
            // Throws InvalidOperationException if reg_id was never set.
            return reg_id.Value;
        }

        public void LoadForeignKeys()
        {
        }

        public int CompareTo(reg_region other)
        {
            return reg_name.CompareTo(other.reg_name);
        }
    }
}
