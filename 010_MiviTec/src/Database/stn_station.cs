/*
 * Maps one stn_station row and links it to its are_area; sal_sale and spv_supervisor refer to
 * stations by stn_id. Area is null until LoadForeignKeys runs, and stn_name drives both display
 * and sorting.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class stn_station : IDatabaseEntity, IComparable<stn_station>
    {
        [PrimaryKey]
        public int? stn_id { get; set; }
        public int? are_id { get; set; }
        public string stn_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS stn_station (stn_id INTEGER PRIMARY KEY, are_id INTEGER, stn_name TEXT)";

        public are_area Area;

        public override string ToString()
        {
            return stn_name ?? "Todas";
        }

        public int GetId()
        {
            return stn_id.Value;
        }

        public void LoadForeignKeys()
        {
            // Requires are_id to be set, because a null are_id makes Value throw
            // InvalidOperationException.
            Area = DbContext.GetObject<are_area>(are_id.Value);
        }

        public int CompareTo(stn_station other)
        {
            return stn_name.CompareTo(other.stn_name);
        }
    }
}
