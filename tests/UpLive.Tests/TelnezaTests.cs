/*
 * Checks that a failed user-data load leaves stored users and supervisors untouched, by counting
 * rows, pointing requests at a refused port, then recounting.
 */
using System.Net;
using System.Net.Sockets;
using PhoneStandIn;
using telneza.data.sqlite;
using telneza.requests;
using UpLive.Behaviour.User;
using UpLive.Mvc.SpvSupervisor;
using UpLive.Mvc.UsrUser;
using Xunit;

namespace UpLive.Tests;

public class TelnezaTests
{
    [Fact]
    public async Task OlderLoadWithServerUnreachableFailsAndKeepsTheUsersData()
    {
        var phone = new TestPhone().Login("marina", "1111");
        phone.WaitFor("StackingBarSeries");
        var users = SQLiteModel.all<UsrUserModel>().Count;
        var supervisors = SQLiteModel.all<SpvSupervisorModel>().Count;
        // Both counts must be nonzero, or the final equality checks would pass even if the load
        // wiped the tables.
        Assert.True(users > 0 && supervisors > 0);

        // a port that nothing listens on: the connection is refused
        var listener = new TcpListener(IPAddress.Loopback, 0);
        // Binding port 0 makes the system pick a free port, and stopping the listener leaves it
        // closed.
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var remoteUrl = Requester.remoteUrl;
        Requester.remoteUrl = $"http://127.0.0.1:{port}/up_live_server/";
        try
        {
            var load = BehaviourUser.load();
            // Pumps the host loop until the load completes, failing if it takes longer than 15000
            // ms.
            Assert.True(HostPlatform.Loop.RunUntil(() => load.IsCompleted, 15000));
            Assert.False(await load);
        }
        finally
        {
            // Restored in finally so later tests reach the real server even when an assertion
            // fails.
            Requester.remoteUrl = remoteUrl;
        }
        Assert.Equal(users, SQLiteModel.all<UsrUserModel>().Count);
        Assert.Equal(supervisors, SQLiteModel.all<SpvSupervisorModel>().Count);
    }
}
