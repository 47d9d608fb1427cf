using System.Reflection;
using PhoneStandIn;
using UpLive.Business.Core.Login;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UpLive.Tests;

/// Starts the app as the phone stand-in does, against the replacement server run in this process.
/// A new phone has empty storage; a restart keeps the storage and loses what was in memory.
public sealed class TestPhone
{
    static Microsoft.AspNetCore.Builder.WebApplication server;
    public UiHost Host { get; private set; }
    public string Home { get; }

    /// A new phone talks to a server started afresh from its seed, unless it shares the last one.
    public TestPhone(string position = null, bool sameServer = false)
    {
        if (server == null || !sameServer)
        {
            if (server != null) Task.Run(() => server.StopAsync()).Wait();
            server = UpLive.Server.ReplacementServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("UPLIVE_SERVER", server.Urls.First());
        }
        Home = Directory.CreateTempSubdirectory("phone").FullName;
        Environment.SetEnvironmentVariable("UPLIVE_POSITION", position);
        Restart();
    }

    public static UpLive.Server.DataStore Data => UpLive.Server.ReplacementServer.Data;

    public TestPhone Restart()
    {
        Environment.SetEnvironmentVariable("HOME", Home);
        LoginController.User = null;
        typeof(PclData.Business.Map.Mapping).GetField("NameTypeMapping", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Host = Phone.Start();
        return this;
    }

    public string Screen { get { Host.Settle(0); return Host.Render(); } }

    public string WaitFor(string text, int ms = 15000)
    {
        Assert.True(HostPlatform.Loop.RunUntil(() => { Host.Settle(0); return Host.Render().Contains(text); }, ms), $"waited for {text}:\n{Host.Render()}");
        return Host.Render();
    }

    /// The "#n" of the first line on screen that holds the fragment.
    public string Target(string fragment)
    {
        var line = Screen.Split('\n').First(l => l.Contains(fragment)).Trim();
        return line.Substring(0, line.IndexOf(' '));
    }

    public TestPhone Do(Action<UiHost> act) { act(Host); Host.Settle(); return this; }

    public TestPhone Login(string login, string pin)
    {
        WaitFor("text-entry-login");
        Do(h => { h.Type("text-entry-login", login); h.Type("text-entry-password", pin); h.Tap("Login"); });
        return this;
    }
}
