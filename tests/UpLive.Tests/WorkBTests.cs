using Xunit;

namespace UpLive.Tests;

public class RankingWhileLoadingTests
{
    [Fact]
    public void TabTappedBeforeTheRankingArrivesIsShownOnceItArrives()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        lock (TestPhone.Data.Sync)   // the server answers only when this is released
        {
            phone.Do(h => { h.Tap("menu"); h.Tap("Ranking dos Promotores"); });
            phone.WaitFor("Recarga");
            phone.Do(h => { h.Tap("Recarga"); h.Settle(500); });
        }
        var screen = phone.WaitFor("Bruno Alves\"\n      Label \"2\"");
        Assert.True(screen.IndexOf("Bruno Alves") < screen.IndexOf("Ana Pereira"), screen);
    }
}
