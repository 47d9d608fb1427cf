/*
 * Tests start-up and the session: the reference-table sync on start, login checks and errors, the
 * JSON that the sync request posts, and a session that lasts across restarts until logoff. Db
 * reads and writes the app's local database, while TestPhone.Data is the server side, whose Touch
 * raises a table's version. Restart launches the app again, so each start-up sync can be observed.
 */
using MiviTec.Database;
using PclData.Business.Database;
using PclData.Business.Remote;
using Xunit;

namespace UpLive.Tests;

public class StartAndLoginTests
{
    [Fact]
    public void StartWithoutSessionShowsLoginScreen()
    {
        // A fresh phone has no stored session, so it opens on the login page.
        var screen = new TestPhone().WaitFor("[LoginPage]");
        Assert.Contains("Entry (text-entry-login)", screen);
        Assert.Contains("Entry (text-entry-password)", screen);
        Assert.Contains("Label (button-login) \"Login\"", screen);
    }

    [Fact]
    public void StartFillsReferenceTablesAndRefreshesOnlyChangedOnes()
    {
        var phone = new TestPhone();
        phone.WaitFor("[LoginPage]");
        // After the start-up sync, the local tables hold as many rows as the server's tables.
        Assert.Equal(TestPhone.Data.Table("reg_region").Count, Db.All<reg_region>().Count);
        Assert.Equal(TestPhone.Data.Table("cty_city").Count, Db.All<cty_city>().Count);
        Assert.Equal(TestPhone.Data.Table("usr_user").Count, Db.All<usr_user>().Count);
        Assert.Contains(Db.All<prm_permission>(), p => p.prm_name == "Promotor");
        // Every user keeps its permission and every city keeps its area code, so the synced
        // columns are filled and not just the rows.
        Assert.All(Db.All<usr_user>(), u => Assert.NotNull(u.prm_id));
        Assert.All(Db.All<cty_city>(), c => Assert.NotNull(c.cty_ddd));

        // Local edits survive a restart while the server's versions stay the same...
        Db.InsertOrReplace(new reg_region { reg_id = 1, reg_name = "edited" });
        // The product edit serves as a control: it must survive while only reg_region's version
        // rises.
        Db.InsertOrReplace(new prd_product { prd_id = 1, prd_name = "edited" });
        phone.Restart().WaitFor("[LoginPage]");
        Assert.Contains(Db.All<reg_region>(), r => r.reg_name == "edited");

        // ...and only the table whose version rose is downloaded again.
        lock (TestPhone.Data.Sync) TestPhone.Data.Touch("reg_region");
        phone.Restart().WaitFor("[LoginPage]");
        Assert.DoesNotContain(Db.All<reg_region>(), r => r.reg_name == "edited");
        Assert.Contains(Db.All<prd_product>(), p => p.prd_name == "edited");

        // A table whose download fails keeps its old version, so the next start fetches it.
        lock (TestPhone.Data.Sync) TestPhone.Data.Touch("prd_product");
        // The fetch address now points where no answer comes, so the table check fails its
        // download.
        RemoteData.SetUrlFetchData("http://mobile-backend.example/nowhere");
        Task.Run(RemoteData.CheckTableInfo).Wait();
        // The failed download left the local edit in place.
        Assert.Contains(Db.All<prd_product>(), p => p.prd_name == "edited");
        phone.Restart().WaitFor("[LoginPage]");
        Assert.DoesNotContain(Db.All<prd_product>(), p => p.prd_name == "edited");
    }

    [Fact]
    public void LoginOpensMainPageWithNameRoleAndMenu()
    {
        var phone = new TestPhone().Login("carlos", "2222");
        phone.WaitFor("[StatsPage]");
        var menu = phone.Do(h => h.Tap("menu")).Screen;
        Assert.Contains("Label \"Carlos\"", menu);
        Assert.Contains("Label \"Supervisor\"", menu);
        Assert.Contains("Não enviaram vendas hoje", menu);
        Assert.Contains("Ranking dos Promotores", menu);
        Assert.DoesNotContain("Ranking dos Supervisores", menu);
    }

    [Fact]
    public void LoginRefusesEmptyFieldsAndWrongPin()
    {
        var phone = new TestPhone();
        phone.WaitFor("[LoginPage]");
        // Each empty field is refused in turn, login first, and each alert is dismissed with
        // Answer before the next step.
        phone.Do(h => h.Tap("Login"));
        Assert.Contains("Preencha o campo 'Login'", phone.Screen);
        phone.Do(h => { h.Answer("ok"); h.Type("text-entry-login", "carlos"); h.Tap("Login"); });
        Assert.Contains("Preencha o campo 'Senha'", phone.Screen);
        phone.Do(h => { h.Answer("ok"); h.Type("text-entry-password", "22221"); });
        // Five digits were typed, but the masked field must show four stars.
        Assert.Contains("= \"****\"", phone.Screen);
        phone.Do(h => { h.Type("text-entry-password", "9999"); h.Tap("Login"); });
        // A wrong PIN gets the same text that the replacement server sends for a failed login.
        phone.WaitFor("Usuário e/ou senha inválidos");
        Assert.Contains("[LoginPage]", phone.Screen);

        // A server that can't be reached is reported, and the login screen stays usable.
        PclCommunication.ServerSetting.Server = "http://127.0.0.1:9";
        phone.Do(h => { h.Answer("ok"); h.Tap("Login"); });
        phone.WaitFor("Tempo limite da solicitação atingido");
        Assert.Contains("[LoginPage]", phone.Screen);
    }

    [Fact]
    public void SyncRequestKeepsQuotesInWhatItPosts()
    {
        new TestPhone().WaitFor("[LoginPage]");
        // The SqlQuery holds double quotes, which must stay escaped in the posted JSON.
        var outdated = new List<PclData.Entities.TableInfo.TableInfo> { new() { TableName = "reg_region", SqlQuery = "CREATE TABLE \"reg_region\" (reg_id)" } };
        var request = new PclCommunication.JSOnPost("http://mobile-backend.example/MobileAppData/GetTablesData", outdated);
        var response = Task.Run(() => PclCommunication.CommunicationAction.Call<PclCommunication.Response.BatchResponse<PclCommunication.JSOnList>>(request)).Result;
        // If the quotes lost their escaping, the body would not parse, and the server's Post
        // helper would answer an error with no entities; a single reg_region entry shows the body
        // was read as a JSON array.
        Assert.Equal("reg_region", Assert.Single(response.Entities).TypeName);
    }

    [Fact]
    public void SessionSurvivesRestartUntilLogoff()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("[StatsPage]");
        phone.Restart().WaitFor("[StatsPage]");

        phone.Do(h => { h.Tap("menu"); h.Tap("Logoff"); });
        phone.WaitFor("Deseja sair?");
        // Cancelling the logoff question keeps the session and leaves the stats page showing.
        phone.Do(h => h.Answer("Cancelar"));
        phone.WaitFor("[menu]");
        Assert.Contains("[StatsPage]", phone.Screen);

        phone.Do(h => { h.Tap("menu"); h.Tap("Logoff"); });
        phone.WaitFor("Deseja sair?");
        phone.Do(h => h.Answer("Sim"));
        phone.WaitFor("[LoginPage]");
        // After a confirmed logoff, a restart opens on the login page, so the stored session is
        // gone.
        phone.Restart().WaitFor("[LoginPage]");
    }
}
