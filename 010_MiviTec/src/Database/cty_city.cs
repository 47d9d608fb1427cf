/*
 * Maps one cty_city row, holding a name, a DDD and an integer cty_has_nine_digits column, and
 * links it to its sta_state. State stays null until LoadForeignKeys looks it up by sta_id. Sorting
 * uses culture-sensitive string comparison of cty_name.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class cty_city : IDatabaseEntity, IComparable<cty_city>
    {
        [PrimaryKey]
        public int? cty_id { get; set; }
        public int? sta_id { get; set; }
        public int? cty_ddd { get; set; }
        public string cty_name { get; set; }
        public int? cty_has_nine_digits { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS cty_city (cty_id INTEGER PRIMARY KEY, sta_id INTEGER, cty_ddd INTEGER, cty_name TEXT, cty_has_nine_digits INTEGER)";

        public sta_state State;

        public override string ToString()
        {
            return cty_name ?? "Todas";
        }

        public int GetId()
        {
            return cty_id.Value;
        }

        public void LoadForeignKeys()
        {
            State = DbContext.GetObject<sta_state>(sta_id.Value);
        }

        public int CompareTo(cty_city other)
        {
            // A null cty_name on this instance throws NullReferenceException. A null name on other
            // sorts this instance after it.
            return cty_name.CompareTo(other.cty_name);
        }
    }
}
