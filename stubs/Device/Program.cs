// The phone stand-in: starts the app as Android would, shows the page on screen as text and takes
// typed commands from standard input (see README).
using PhoneStandIn;

var host = Phone.Start();
host.Settle();
Console.Write(host.Render());
for (string line; (line = Console.ReadLine()) != null;)
{
    var p = Args(line.Trim());
    if (p[0] == "" || p[0].StartsWith("//")) continue;
    Console.WriteLine("> " + line.Trim());
    try
    {
        switch (p[0])
        {
            case "type": host.Type(p[1], p.Length > 2 ? p[2] : ""); break;
            case "enter": host.Enter(p[1]); break;
            case "tap": host.Tap(p[1]); break;
            case "pick": host.Pick(p[1], p[2]); break;
            case "answer": host.Answer(p[1]); break;
            case "back": host.Back(); break;
            case "sleep": HostPlatform.Loop.RunFor(int.Parse(p[1])); break;
            case "wait": var w = p[1]; if (!HostPlatform.Loop.RunUntil(() => { host.Settle(0); return host.Render().Contains(w); }, 15000)) Console.WriteLine($"[timeout waiting for {w}]"); break;
            case "quit": return;
            case "show": break;
            default: Console.WriteLine("commands: type T text | enter T | tap T | pick T v | answer text | back | wait text | sleep ms | show | quit  (T = #n, AutomationId or text; tap menu opens the menu)"); continue;
        }
        host.Settle();
    }
    catch (Exception ex) { var b = ex.GetBaseException(); Console.WriteLine($"[error] {b.GetType().Name}: {b.Message}"); }
    Console.Write(host.Render());
}

// "cmd target rest-of-line"; a target with spaces is quoted: tap "Vendas de Hoje"
static string[] Args(string l)
{
    var cmd = l.Split(' ', 2); if (cmd.Length == 1) return cmd;
    var r = cmd[1].Trim();
    if (cmd[0] is "answer" or "wait" or "tap" or "enter" && !r.StartsWith('"')) return new[] { cmd[0], r };
    int end = r.StartsWith('"') ? r.IndexOf('"', 1) : r.IndexOf(' ');
    if (end < 0) return new[] { cmd[0], r.Trim('"') };
    return new[] { cmd[0], r[..end].Trim('"'), r[(end + 1)..].Trim() };
}
