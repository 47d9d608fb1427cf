/*
 * Maps one slg_sales_goal row: a value for a year, a month and a prd_id. Unlike the other tables,
 * it defines no ordering or display text. LoadForeignKeys leaves prd_id unresolved, so callers
 * work with the raw id.
 */
using PclData.Entities;
using SQLite;

namespace MiviTec.Database
{
    public class slg_sales_goal : IDatabaseEntity
    {
        [PrimaryKey]
        public int? slg_id { get; set; }
        public int? slg_year { get; set; }
        public int? slg_month { get; set; }
        public int? prd_id { get; set; }
        public int? slg_value { get; set; }

        public static string SQLITE_TABLE_DEFINITION = "CREATE TABLE IF NOT EXISTS slg_sales_goal (slg_id INTEGER PRIMARY KEY, slg_year INTEGER, slg_month INTEGER, prd_id INTEGER, slg_value INTEGER)";

        public int GetId()
        {
            return slg_id.Value;
        }

        public void LoadForeignKeys()
        {
        }
    }
}
