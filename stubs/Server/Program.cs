// Stand-in for the game's web server and log collector, command line: `Server [PORT]` (default 5057,
// 0 picks a free port). Prints "listening on http://127.0.0.1:PORT/" when ready; stops on Ctrl+C or
// SIGTERM.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5057;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 0 || port > 65535))
            {
                Console.Error.WriteLine("usage: Server [PORT]");
                return 2;
            }

            var server = new WebServer();
            server.Start(port);
            Console.WriteLine("listening on " + server.BaseUrl + "/");
            Console.Out.Flush();

            var done = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });

            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
