// Stand-in for the SEFAZ NF-e web services (console entry): `sefaz.exe <port>` serves them on 127.0.0.1:<port>.
using System;
using System.Threading;

namespace Sefaz
{
    static class Program
    {
        static void Main(string[] args)
        {
            var server = new SefazServer();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine(server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
