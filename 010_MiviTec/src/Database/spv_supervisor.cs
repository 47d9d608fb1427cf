/*
 * Maps one spv_supervisor row that links a supervisor user, a promoter user and a station by id.
 * LoadForeignKeys resolves all three. Until it runs, ToString falls back to a fixed label because
 * Supervisor is null.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class spv_supervisor : IDatabaseEntity, IComparable<spv_supervisor>
    {
        [PrimaryKey]
        public int? spv_id { get; set; }
        public int? usr_supervisor { get; set; }
        public int? usr_promoter { get; set; }
        public int? stn_id { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS spv_supervisor (spv_id INTEGER PRIMARY KEY, usr_supervisor INTEGER, usr_promoter INTEGER, stn_id INTEGER)";

        public usr_user Supervisor;
        public usr_user Promoter;
        public stn_station Station;

        public override string ToString()
        {
            return Supervisor?.ToString() ?? "Todos";
        }

        public int GetId()
        {
            return spv_id.Value;
        }

        public void LoadForeignKeys()
        {
            // usr_promoter, usr_supervisor and stn_id must all be set, or Value throws
            // InvalidOperationException.
            Promoter = DbContext.GetObject<usr_user>(usr_promoter.Value);
            Supervisor = DbContext.GetObject<usr_user>(usr_supervisor.Value);
            Station = DbContext.GetObject<stn_station>(stn_id.Value);
        }

        public int CompareTo(spv_supervisor other)
        {
            // Every pair compares equal, so sorting a list of these imposes no order by any field.
            return 0;
        }
    }
}
