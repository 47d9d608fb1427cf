/*
 * UI tests of the sales views: the main chart, the per-product rows against goals, the region and
 * date filters, today's sales drill-down and the date-range search. Each view is checked against
 * counts in the seed.
 */
using Xunit;

namespace UpLive.Tests;

public class SalesTests
{
    /// <summary>
    /// Matches one product row as the screen text lays it out: three labels on consecutive lines
    /// holding the product, the sales count and the goal.
    /// </summary>
    static string Row(string product, int sales, int goal) => $"Label \"{product}\"\n  Label \"{sales}\"\n  Label \"{goal}\"";

    [Fact]
    public void PromoterSeesOwnSalesPerProductAgainstGoal()
    {
        var phone = new TestPhone().Login("ana", "4444");
        // In the assertions below, Controle Fácil twice plus Controle Giga gives a Controle count
        // of 3, so subproducts are summed under their product.
        var screen = phone.WaitFor("StackingBarSeries");
        // seed.json, Ana this month: today Controle Fácil, Controle Giga, Recarga Online; earlier Controle Fácil, Chip Pré-Pago.
        Assert.Contains(Row("Controle", 3, 115), screen);
        Assert.Contains(Row("Recarga", 1, 180), screen);
        Assert.Contains(Row("Pré-Pago", 1, 90), screen);
    }

    [Fact]
    public void ManagerFilterByRegionAndEmptyDateRange()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Pick("RegionDdd-picker-left", "Sul"); h.Tap("Filtrar"); });
        var screen = phone.WaitFor("StackingBarSeries: Controle=2");
        Assert.Contains("StackingBarSeries: Recarga=1", screen);
        Assert.Contains("StackingBarSeries: Pré-Pago=2", screen);

        phone.Do(h => { h.Pick("DatePeriod-date-picker-left", "2001-01-01"); h.Pick("DatePeriod-date-picker-right", "2001-01-31"); h.Tap("Filtrar"); });
        // With no sales in the range the chart disappears, but each product's row stays, with 0
        // sales and its goal unchanged.
        screen = phone.WaitFor(Row("Controle", 0, 115));
        Assert.DoesNotContain("StackingBarSeries", screen);
    }

    [Fact]
    public void SupervisorDrillsTodaySalesDownToPromoterLines()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Vendas de Hoje"); });
        var screen = phone.WaitFor("Total de Vendas (3)");
        Assert.Contains("\"Controle Fácil (1)\"", screen);
        phone.Do(h => h.Tap("Controle Fácil (1)"));
        screen = phone.WaitFor("\"Controle Fácil (1)\"\n  ListView");
        phone.Do(h => h.Tap("Ana Pereira (1)"));
        screen = phone.WaitFor("(11) 98765-0001");
        Assert.Contains("Ana Pereira (1)", screen);
        phone.Do(h => h.Back());
        // Back returns to the promoter level, whose entries sit at the deeper six-space indent.
        Assert.Contains("      Label \"Ana Pereira (1)\"", phone.WaitFor("\"Controle Fácil (1)\"\n  ListView"));
    }

    [Fact]
    public void ManagerSearchByDateRangeCountsPerLevel()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Pesquisar Vendas"); });
        phone.WaitFor("[SearchPage]");
        var last = DateTime.Today.AddMonths(-1);
        // The range runs from day 1 to the month's last day, which DaysInMonth gives, for example
        // 30 for a 30-day month.
        phone.Do(h => { h.Pick("DatePeriod-date-picker-left", $"{last:yyyy-MM}-01"); h.Pick("DatePeriod-date-picker-right", $"{last:yyyy-MM}-{DateTime.DaysInMonth(last.Year, last.Month)}"); h.Tap("Pesquisar"); });
        var screen = phone.WaitFor("Total de Vendas (6)");
        Assert.Contains("\"Sudeste (3)\"", screen);
        Assert.Contains("\"Sul (3)\"", screen);
        // Opening a region splits its sales by area code: Sul's 3 sales are 2 in 51 and 1 in 41.
        phone.Do(h => h.Tap("Sul (3)"));
        screen = phone.WaitFor("\"51 (2)\"");
        Assert.Contains("\"41 (1)\"", screen);
    }
}
