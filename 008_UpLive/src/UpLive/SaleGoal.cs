/*
 * Finds the sales goal for one product in a given year and month among all stored goals. It
 * returns 0 when the list is null or no goal matches, and the first match wins.
 */
using PclData.Business.Database;
using System.Linq;
using MiviTec.Database;

namespace UpLive
{
    public static class SaleGoal
    {
        public static int GetFromYearMonthProduct(int year, int month, int product)
        {
            var lst = DbContext.GetList<slg_sales_goal>();
            var item = lst?.Where(slg => slg.slg_year == year && slg.slg_month == month && slg.prd_id == product).FirstOrDefault();

            return item?.slg_value ?? 0;
        }
    }
}
