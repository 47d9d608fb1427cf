/*
 * Maps one row of the are_area SQLite table, whose CREATE statement mirrors the properties, and
 * links that row to its cty_city. City stays null until LoadForeignKeys runs. ToString and
 * CompareTo both work from are_name.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class are_area : IDatabaseEntity, IComparable<are_area>
    {
        [PrimaryKey]
        public int? are_id { get; set; }
        public int? cty_id { get; set; }
        public string are_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS are_area (are_id INTEGER PRIMARY KEY, cty_id INTEGER, are_name TEXT)";

        public cty_city City;

        public override string ToString()
        {
            return are_name ?? "Todas";
        }

        public int GetId()
        {
            return are_id.Value;
        }

        public void LoadForeignKeys()
        {
            // Requires cty_id to be set, because Value on a null int? throws
            // InvalidOperationException.
            City = DbContext.GetObject<cty_city>(cty_id.Value);
        }

        public int CompareTo(are_area other)
        {
            return are_name.CompareTo(other.are_name);
        }
    }
}
