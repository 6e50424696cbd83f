using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NorvoniaServer;

namespace Norvonia.Tests
{
    /// <summary>
    /// The web services' stand-in (stubs/NorvoniaServer), started in this process once per test
    /// run on 127.0.0.1:Port. Its store folder is removed when the run ends.
    /// </summary>
    public static class StandInServer
    {
        public const int Port = 18080;
        public static readonly string AuthenticationUrl = "http://127.0.0.1:" + Port + "/authentication.asmx";
        public static readonly string ContentUrl = "http://127.0.0.1:" + Port + "/ContentPushPullServices.asmx";
        static SoapServer server;
        static readonly object sync = new object();

        public static void EnsureStarted()
        {
            lock (sync)
            {
                if (server != null)
                    return;
                string folder = Path.Combine(Path.GetTempPath(), "norvonia-server-" + Guid.NewGuid().ToString("N"));
                // Another test run on this machine may hold the port for a while: wait for it.
                for (int attempt = 0; ; attempt++)
                {
                    SoapServer candidate = new SoapServer(Port, folder);
                    try
                    {
                        candidate.Start();
                        server = candidate;
                        break;
                    }
                    catch (Exception ex) when (ex is HttpListenerException || ex is SocketException)
                    {
                        if (attempt == 120)
                            throw;
                        Thread.Sleep(500);
                    }
                }
                // The runner unloads the tests' domain at the end of the run.
                EventHandler stop = delegate
                {
                    lock (sync)
                    {
                        if (server == null)
                            return;
                        server.Stop();
                        server = null;
                        if (Directory.Exists(folder))
                            Directory.Delete(folder, true);
                    }
                };
                AppDomain.CurrentDomain.DomainUnload += stop;
                AppDomain.CurrentDomain.ProcessExit += stop;
            }
        }
    }
}
