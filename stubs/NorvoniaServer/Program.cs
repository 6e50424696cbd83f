// Stand-in for the vendor's SOAP web services (authentication, ContentPushPullServices), which
// can't be had here: starts SoapServer on 127.0.0.1.
using System;
using System.IO;
using System.Threading;

namespace NorvoniaServer
{
    static class Program
    {
        /// <summary>
        /// NorvoniaServer.exe PORT [STOREFOLDER]: serves until the process is stopped. Received
        /// chunks and callbacks go to STOREFOLDER (a new temp folder when none is given).
        /// </summary>
        static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: NorvoniaServer.exe PORT [STOREFOLDER]");
                return 2;
            }
            string storeFolder = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "NorvoniaServer-" + Guid.NewGuid().ToString("N"));
            SoapServer server = new SoapServer(port, storeFolder);
            server.Start();
            Console.WriteLine("NorvoniaServer listening on http://127.0.0.1:" + port + "/ (content: " + server.ContentUrl + ", store: " + storeFolder + ")");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
