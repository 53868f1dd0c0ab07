// Entry point of the server stand-in (see StandInServer.cs): serves the product's server calls on 127.0.0.1
// until Enter is pressed or the process is ended. Usage: ServerStandIn.exe [prefix] [data folder]
using System;
using System.Threading;

namespace ServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var oServer = new StandInServer(args.Length > 0 ? args[0] : StandInServer.DefaultPrefix, args.Length > 1 ? args[1] : null);
            oServer.Start();
            Console.WriteLine("Server stand-in listening on {0}", args.Length > 0 ? args[0] : StandInServer.DefaultPrefix);
            // Redirected input can end at once, and ReadLine would then return without waiting, so
            // the process blocks here instead.
            if (Console.IsInputRedirected)
                Thread.Sleep(Timeout.Infinite);
            Console.ReadLine();
            oServer.Stop();
            return 0;
        }
    }
}
