/*
 * Maps one sal_sale row: a DDD, a number and a timestamp, plus ids for two users, a station, a
 * subproduct and a value range. LoadForeignKeys turns those five ids into objects. GetNumber
 * formats the DDD and number for display, and both ToString and CompareTo go through it, so
 * ordering follows the formatted text.
 */
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class sal_sale : IDatabaseEntity, IComparable<sal_sale>
    {
        [PrimaryKey]
        public int? sal_id { get; set; }
        public int? usr_id { get; set; }
        public int? usr_supervisor { get; set; }
        public int? stn_id { get; set; }
        public int? sbp_id { get; set; }
        public int? vlr_id { get; set; }
        public int? sal_ddd { get; set; }
        public string sal_number { get; set; }
        public DateTime? sal_timestamp { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS sal_sale (sal_id INTEGER PRIMARY KEY, usr_id INTEGER, usr_supervisor INTEGER, stn_id INTEGER, sbp_id INTEGER, vlr_id INTEGER, sal_ddd INTEGER, sal_number TEXT, sal_timestamp DATETIME)";

        public usr_user Promoter;
        public usr_user Supervisor;
        public stn_station Station;
        public sbp_subproduct SubProduct;
        public vlr_value_range ValueRange;

        public int GetId()
        {
            return sal_id.Value;
        }

        public void LoadForeignKeys()
        {
            // All five ids must be non-null. Otherwise Value throws before the remaining lookups
            // run.
            Promoter = DbContext.GetObject<usr_user>(usr_id.Value);
            Supervisor = DbContext.GetObject<usr_user>(usr_supervisor.Value);
            Station = DbContext.GetObject<stn_station>(stn_id.Value);
            SubProduct = DbContext.GetObject<sbp_subproduct>(sbp_id.Value);
            ValueRange = DbContext.GetObject<vlr_value_range>(vlr_id.Value);
        }

        public string GetNumber
        {
            get
            {
                // Splits the last four characters off. For example, sal_ddd 11 with sal_number
                // "987654321" gives "(11) 98765-4321". A number that is null or shorter than 8
                // characters yields the fixed invalid label, and a null sal_ddd prints as "()".
                return sal_number?.Length >= 8 ? String.Format("({0}) {1}-{2}", sal_ddd, sal_number.Substring(0, sal_number.Length - 4), sal_number.Substring(sal_number.Length - 4)) : "Linha inválida";
            }
        }

        public int CompareTo(sal_sale other)
        {
            string n = GetNumber;
            int? comparison = n?.CompareTo(other?.GetNumber);
            return comparison.HasValue ? comparison.Value : 0;
        }

        public override string ToString()
        {
            return GetNumber;
        }
    }
}
