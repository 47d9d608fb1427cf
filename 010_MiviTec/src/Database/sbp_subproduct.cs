/*
 * Maps one sbp_subproduct row and ties it to its parent prd_product through prd_id. Product is
 * filled only by LoadForeignKeys. Display and ordering use sbp_name, with a fixed label when the
 * name is null.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class sbp_subproduct : IDatabaseEntity, IComparable<sbp_subproduct>
    {
        [PrimaryKey]
        public int? sbp_id { get; set; }
        public int? prd_id { get; set; }
        public string sbp_name { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS sbp_subproduct (sbp_id INTEGER PRIMARY KEY, prd_id INTEGER, sbp_name TEXT)";

        public prd_product Product;

        public override string ToString()
        {
            return sbp_name ?? "Todos";
        }

        public int GetId()
        {
            return sbp_id.Value;
        }

        public void LoadForeignKeys()
        {
            // Needs prd_id to be set; otherwise Value throws InvalidOperationException.
            Product = DbContext.GetObject<prd_product>(prd_id.Value);
        }

        public int CompareTo(sbp_subproduct other)
        {
            return sbp_name.CompareTo(other.sbp_name);
        }
    }
}
