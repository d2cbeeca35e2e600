using System;
using System.Net;
using System.Net.Sockets;

namespace Valrovex.Tests
{
    /// <summary>The stand-in server of stubs/LocalServer on a free port of 127.0.0.1, for the tests of one class.</summary>
    public class LocalServerFixture : IDisposable
    {
        public LocalServer.Server Server { get; }
        public string BaseUrl => Server.BaseUrl;

        public LocalServerFixture()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Server = new LocalServer.Server(port);
            Server.Start();
        }

        public void Dispose() => Server.Dispose();
    }
}
