// Stand-in replacement for the UpLive app's servers: run it as a program.
// Usage: dotnet run --project stubs/Server [-- http://127.0.0.1:5080]   (or set UPLIVE_SERVER)
using System;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace UpLive.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = new[] { args.FirstOrDefault(), Environment.GetEnvironmentVariable("UPLIVE_SERVER"), ReplacementServer.DefaultUrl }
                .First(u => !string.IsNullOrWhiteSpace(u));
            var app = ReplacementServer.Start(url);
            Console.WriteLine($"UpLive replacement server listening on {string.Join(", ", app.Urls)} (Ctrl+C stops it)");
            app.WaitForShutdown();
        }
    }
}
