// Stands in for the loyalty server the app talks to: a small HTTP server on 127.0.0.1 answering
// the app's JSON calls (access, register, checkin, stores, countries) from data.json, keeping
// changes in memory. Usage: dotnet run --project stubs/Server [-- --port 5080]
using System;
using System.Threading;

namespace LanteLor.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int index = Array.IndexOf(args, "--port");
            int port = index >= 0 && index + 1 < args.Length ? int.Parse(args[index + 1]) : 5080;

            LoyaltyServer server = LoyaltyServer.Start(port);
            Console.WriteLine("Loyalty server in ascolto su {0}", server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
