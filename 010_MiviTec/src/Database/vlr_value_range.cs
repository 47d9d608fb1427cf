/*
 * Maps one vlr_value_range row: a range kept as text, an integer vlr_state and the prd_product it
 * belongs to. LoadForeignKeys fills Product from prd_id, and sal_sale refers to a range through
 * vlr_id.
 */
using PclData;
using PclData.Business.Database;
using PclData.Entities;
using SQLite;
using System;

namespace MiviTec.Database
{
    public class vlr_value_range : IDatabaseEntity, IComparable<vlr_value_range>
    {
        [PrimaryKey]
        public int? vlr_id { get; set; }
        public int? prd_id { get; set; }
        public string vlr_range { get; set; }
        public int? vlr_state { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS vlr_value_range (vlr_id INTEGER PRIMARY KEY, prd_id INTEGER, vlr_range TEXT, vlr_state INTEGER)";

        public prd_product Product;

        public override string ToString()
        {
            return vlr_range ?? "Todas";
        }

        public int GetId()
        {
            return vlr_id.Value;
        }

        public void LoadForeignKeys()
        {
            Product = DbContext.GetObject<prd_product>(prd_id.Value);
        }

        public int CompareTo(vlr_value_range other)
        {
            // Orders by the range text rather than by any numbers inside it, so "10" sorts before
            // "9".
            return vlr_range.CompareTo(other.vlr_range);
        }
    }
}
