using UpLive.UI;
using UpLive.UI.Pages.Main;
using UpLive.UI.Pages.Search;
using Xunit;

namespace UpLive.Tests;

/// The older screens: the indicators the menu opens, and older screens that nothing routes to,
/// pushed here as they would be shown.
public class OlderScreenTests
{
    static readonly string ThisMonth = $"{DateTime.Today:yyyy.MM}";

    static TestPhone OpenIndicator(string indicator)
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Indicadores"); });
        phone.WaitFor("Produção Por Supervisor");
        phone.Do(h => h.Tap(indicator));
        phone.WaitFor("Grid | Período");
        return phone;
    }

    [Fact]
    public void PerSupervisorProductionHasOneAveragePerPeriod()
    {
        var screen = OpenIndicator("Produção Por Supervisor").Screen;
        // this month: control 6 and recharge 4 in the seed, over two supervisors
        Assert.Contains($"| {ThisMonth} | 3 | 2", screen);
        Assert.Single(screen.Split('\n'), l => l.Contains($"| {ThisMonth} |"));
    }

    [Fact]
    public void RegionAndDddPickersMatchTheDataShown()
    {
        var phone = OpenIndicator("Produção Mensal");
        phone.Do(h => h.Pick(phone.Target("of [Todas Regiões"), "Sul"));
        phone.Do(h => h.Pick(phone.Target("of [Todos Ddds"), "51"));
        Assert.DoesNotContain($"| {ThisMonth} | 6 | 4", phone.Screen);

        // back to every region: the DDD shows "Todos Ddds" and filters nothing
        phone.Do(h => h.Pick(phone.Target("of [Todas Regiões"), "0"));
        Assert.Contains($"| {ThisMonth} | 6 | 4", phone.Screen);

        // a region picked before does not narrow the DDD list of the next indicator page
        phone.Do(h => h.Pick(phone.Target("of [Todas Regiões"), "Sul"));
        phone.Do(h => h.Back());
        phone.Do(h => h.Tap("Produção Mensal"));
        var screen = phone.WaitFor("Grid | Período");
        Assert.Contains("= \"Todas Regiões\" of", screen);
        Assert.Contains("= \"Todos Ddds\" of [Todos Ddds, 11, 19, 41, 51]", screen);
        Assert.Contains($"| {ThisMonth} | 6 | 4", screen);
    }

    [Fact]
    public void OlderMenuShowsTheManagerEntries()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => UiPageManager.push(new UiPageMainMenu()));
        var screen = phone.WaitFor("[UiPageMainMenu]");
        Assert.Contains("Label \"Indicadores\"", screen);
        Assert.Contains("Label \"Relatórios\"", screen);
    }

    [Fact]
    public void OlderSearchListsThePickedSupervisorsPromoters()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => UiPageManager.push(new UiPageSearch()));
        phone.WaitFor("[UiPageSearch]");
        phone.Do(h => h.Pick(phone.Target("of [Todos Supervisores"), "Beatriz Lima"));
        var promoters = phone.Screen.Split('\n').Single(l => l.Contains("Daniela Rocha"));
        Assert.DoesNotContain("Ana Pereira", promoters);
    }
}
