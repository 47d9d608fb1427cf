/*
 * UI tests drive the app through TestPhone, which logs in, taps, types and picks, and whose
 * WaitFor returns the screen text once a marker appears. The tests run against the server data
 * reached as TestPhone.Data. The new-sale tests read the sale count in a user's scope before
 * acting and compare it after sending, so they hold whatever the data held before. The team tests
 * change that data directly under its Sync lock, either to post a sale or to hold back the
 * server's answers. The indicator tests compare grids with the seed's monthly totals.
 */
using Xunit;

namespace UpLive.Tests;

public class NewSaleTests
{
    /// <summary>
    /// Waits for the main page's chart before tapping the navigation bar, and then for the send
    /// button, so the caller always starts on a ready new-sale page.
    /// </summary>
    static TestPhone OpenNewSale(string login, string pin)
    {
        var phone = new TestPhone().Login(login, pin);
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => h.Tap("#3"));   // the navigation bar's "Nova Venda"
        phone.WaitFor("Enviar Vendas");
        return phone;
    }

    /// <summary>
    /// A product is picked only when one is given, so a null product leaves the picker at its
    /// current choice for this line.
    /// </summary>
    static void Insert(TestPhone phone, string number, string product = null)
    {
        if (product != null) phone.Do(h => h.Pick(phone.Target("Picker \"Produto\""), product));
        phone.Do(h => { h.Type(phone.Target("ph=\"Linha\""), number); h.Tap("Inserir Linha"); });
    }

    [Fact]
    public void PromoterSendsTwoValidLinesAndBothAreStored()
    {
        var phone = OpenNewSale("ana", "4444");
        var before = TestPhone.Data.SalesInScope(4).Count;
        Insert(phone, "987659001");
        Insert(phone, "987659002", "Recarga");
        // The queued line is shown formatted: 987659002 becomes (11) 98765-9002, which is the area
        // code in parentheses, then five digits, a dash and four digits.
        Assert.Contains("(11) 98765-9002", phone.Screen);
        phone.Do(h => h.Tap("Enviar Vendas"));
        phone.WaitFor("ALERT \"Sucesso!\"");
        Assert.Equal(before + 2, TestPhone.Data.SalesInScope(4).Count);
    }

    [Fact]
    public void RepeatedControlLineIsRejectedWithItsReason()
    {
        var phone = OpenNewSale("ana", "4444");
        var before = TestPhone.Data.SalesInScope(4).Count;
        // 987650001 is already a sale in the seed, so only the second of these two lines can be
        // stored, which gives before + 1.
        Insert(phone, "987650001");
        Insert(phone, "987659101");
        phone.Do(h => h.Tap("Enviar Vendas"));
        var screen = phone.WaitFor("ALERT \"Aviso!\"");
        Assert.Contains("98765-0001", screen);
        Assert.Equal(before + 1, TestPhone.Data.SalesInScope(4).Count);
    }

    [Fact]
    public void EmptyQueueAndEmptyLineAreRefused()
    {
        var phone = OpenNewSale("ana", "4444");
        phone.Do(h => h.Tap("Enviar Vendas"));
        phone.WaitFor("Insira alguma linha para poder enviar...");
        // Answer dismisses the alert, and the empty Linha field is then refused with its own
        // message.
        phone.Do(h => { h.Answer("ok"); h.Tap("Inserir Linha"); });
        phone.WaitFor("Preencha o campo 'Linha'");
    }
}

public class TeamTests
{
    [Fact]
    public void SupervisorSeesPromotersWithoutSaleTodayUntilOneSells()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Não enviaram vendas hoje"); });
        var screen = phone.WaitFor("Total de Promotores: 1");
        Assert.Contains("\"Bruno Alves\"", screen);
        Assert.DoesNotContain("Eduardo", screen);

        // A sale dated today for promoter 5 of supervisor 2; once it is stored, the list of
        // promoters without a sale today is expected to be empty.
        var sale = System.Text.Json.Nodes.JsonNode.Parse($"{{\"usr_id\":5,\"usr_supervisor\":2,\"stn_id\":2,\"sbp_id\":3,\"vlr_id\":4,\"sal_ddd\":19,\"sal_number\":\"991239999\",\"sal_timestamp\":\"{DateTime.Today:yyyy-MM-ddT00:00:00}\"}}").AsObject();
        // The lock is taken here because the server's handlers call PostSale only while holding
        // Sync.
        lock (TestPhone.Data.Sync) TestPhone.Data.PostSale(sale);
        // The page is left and opened again so that the count comes from a request made after the
        // sale.
        phone.Do(h => h.Back());
        phone.WaitFor("[menu]");
        phone.Do(h => { h.Tap("menu"); h.Tap("Não enviaram vendas hoje"); });
        phone.WaitFor("Total de Promotores: 0");
    }

    [Fact]
    public void SupervisorRankingOrdersPromotersAndTabsCountByCategory()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Ranking dos Promotores"); });
        var screen = phone.WaitFor("Ana Pereira");
        Assert.True(screen.IndexOf("Ana Pereira") < screen.IndexOf("Bruno Alves"), screen);
        phone.Do(h => h.Tap("Recarga"));
        // The label right after a name holds that promoter's count for the chosen tab; on Recarga
        // this promoter has 2 and moves ahead of the other.
        screen = phone.WaitFor("Bruno Alves\"\n      Label \"2\"");
        Assert.True(screen.IndexOf("Bruno Alves") < screen.IndexOf("Ana Pereira"), screen);
        // The untitled picker chooses the month; the chosen month has no sales, so both promoters
        // show 0.
        phone.Do(h => h.Pick(phone.Target("Picker null = \""), "01/2024"));
        screen = phone.WaitFor("Bruno Alves\"\n      Label \"0\"");
        Assert.Contains("Ana Pereira\"\n      Label \"0\"", screen);
    }

    [Fact]
    public void RankingTabTappedBeforeTheRankingArrivesIsShownOnceItArrives()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        lock (TestPhone.Data.Sync)   // the server answers only when this is released
        {
            phone.Do(h => { h.Tap("menu"); h.Tap("Ranking dos Promotores"); });
            phone.WaitFor("Recarga");
            // The tab is tapped, and the app is given time, while the ranking request is still
            // blocked, so the tab choice has to survive the late answer.
            phone.Do(h => { h.Tap("Recarga"); h.Settle(500); });
        }
        // Once the lock is released the answer arrives, and it must be shown on the Recarga tab in
        // the same order as in the unblocked ranking test.
        var screen = phone.WaitFor("Bruno Alves\"\n      Label \"2\"");
        Assert.True(screen.IndexOf("Bruno Alves") < screen.IndexOf("Ana Pereira"), screen);
    }

    [Fact]
    public void SupervisorMapShowsOwnPromotersAndAPromoterMovesHisPin()
    {
        // The constructor's argument sets the phone's position, and the promoter's session must
        // report it, because the supervisor's map later shows the pin there; sameServer lets the
        // second phone read the same data.
        new TestPhone("-23.6,-46.7").Login("ana", "4444").WaitFor("StackingBarSeries");
        var phone = new TestPhone("-22.9,-47.1", sameServer: true).Login("carlos", "2222");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Localização dos promotores"); });
        var screen = phone.WaitFor("pin \"Bruno Alves\"");
        Assert.Contains("pin \"Ana Pereira\" at -23.6, -46.7", screen);
        // The map is centred on the supervisor's own position.
        Assert.Contains("Map centre -22.9, -47.1", screen);
        // A promoter outside this supervisor's team gets no pin.
        Assert.DoesNotContain("Daniela", screen);
    }
}

public class IndicatorTests
{
    [Fact]
    public void ManagerMomAndMonthlyProductionFollowTheSales()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Indicadores"); });
        phone.WaitFor("Produção Mensal");
        phone.Do(h => h.Tap("MoM"));
        // last is the previous month, whose row holds the seed's 3 controls and 2 recharges; the
        // MoM grid's 100 is the rise, (6 − 3) / 3 × 100.
        var last = DateTime.Today.AddMonths(-1);
        // control 3 -> 6 and recharge 2 -> 4 in the seed: both double
        Assert.Contains("| 100 | 100", phone.WaitFor("Grid | Período"));
        phone.Do(h => h.Back());
        phone.Do(h => h.Tap("Produção Mensal"));
        var screen = phone.WaitFor("Grid | Período");
        // Rows are keyed yyyy.MM, with the control column before the recharge column.
        Assert.Contains($"| {last:yyyy.MM} | 3 | 2", screen);
        Assert.Contains($"| {DateTime.Today:yyyy.MM} | 6 | 4", screen);
    }

    [Fact]
    public void SupervisorProductionPerPromoterListsOnlyHisPromoters()
    {
        var phone = new TestPhone().Login("beatriz", "3333");
        phone.WaitFor("StackingBarSeries");
        phone.Do(h => { h.Tap("menu"); h.Tap("Indicadores"); });
        phone.WaitFor("Produção Por Promotor");
        // The per-supervisor entry is not offered to a supervisor.
        Assert.DoesNotContain("Produção Por Supervisor", phone.Screen);
        phone.Do(h => h.Tap("Produção Por Promotor"));
        var screen = phone.WaitFor("Grid | Período");
        Assert.Contains("Daniela Rocha", screen);
        // Only this supervisor's own promoters are listed.
        Assert.DoesNotContain("Ana Pereira", screen);
    }
}
