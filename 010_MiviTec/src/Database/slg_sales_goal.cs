using PclData.Entities;
using SQLite;

namespace MiviTec.Database
{
    /// <summary>
    /// Monthly sales target per product; slg_month and slg_year pick the month.
    /// </summary>
    public class slg_sales_goal : IDatabaseEntity
    {
        [PrimaryKey]
        public int? slg_id { get; }
        public int? slg_year { get; }
        public int? slg_month { get; }
        public int? prd_id { get; }
        public int? slg_value { get; }

        public int GetId()
        {
            return slg_id.Value;
        }

        public void LoadForeignKeys()
        {
        }
    }
}
