// Stand-in for the servers the program talks to (they can't be had here): a small HTTP server on
// 127.0.0.1 that keeps what it is sent and answers from it. Each route group is a handler that
// takes the requests under its path prefix.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace LocalServer
{
    public interface IRouteGroup
    {
        /// <summary>Answers the request when it is for this group; false when it is not.</summary>
        bool Handle(HttpListenerContext ctx, string path, string body);
    }

    public class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly List<IRouteGroup> _groups = new List<IRouteGroup>();
        private Thread _thread;

        public int Port { get; }
        public WebServerResources Web { get; } = new WebServerResources("/web/");
        public FileResources Files { get; } = new FileResources("/files/");
        public EbayResources Ebay { get; } = new EbayResources("/ebay/");
        public FixerResources Fixer { get; } = new FixerResources("/fixer/");
        public string BaseUrl => $"http://127.0.0.1:{Port}/";

        public Server(int port)
        {
            Port = port;
            _listener.Prefixes.Add(BaseUrl);
            _groups.Add(new RestResources("/api/"));
            _groups.Add(new DashboardResources("/dashboard/"));
            _groups.Add(Web);
            _groups.Add(Files);
            _groups.Add(Ebay);
            _groups.Add(Fixer);
        }

        public void Start()
        {
            _listener.Start();
            _thread = new Thread(Loop) { IsBackground = true, Name = "LocalServer" };
            _thread.Start();
        }

        private void Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            try
            {
                foreach (var g in _groups) if (g is IRawRouteGroup raw && raw.HandleRaw(ctx, ctx.Request.Url.AbsolutePath)) return;
                string body;
                using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    body = r.ReadToEnd();
                string path = ctx.Request.Url.AbsolutePath;
                bool handled = false;
                foreach (var g in _groups)
                    if (handled = g.Handle(ctx, path, body)) break;
                if (!handled) Reply(ctx, 404, "{\"error\":\"not found\"}");
            }
            catch (Exception ex)
            {
                try { Reply(ctx, 500, Newtonsoft.Json.JsonConvert.SerializeObject(new { error = ex.Message })); } catch { }
            }
        }

        public static void Reply(HttpListenerContext ctx, int status, string text, string contentType = "application/json")
        {
            var bytes = Encoding.UTF8.GetBytes(text ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        public void Dispose()
        {
            try { _listener.Stop(); _listener.Close(); } catch { }
        }

        /// <summary>
        /// LocalServer.exe [port] [--account user:password[:credits[:ebaycode[:line1,city,state,postalcode,country]]]]...
        /// [--files folder]: serves on 127.0.0.1 until stopped; the web server's accounts (with the eBay
        /// authorization code the account hands the program, and its shipping address) and the files
        /// server's folder as given.
        /// eBay: [--ebay-code code]... (authorization codes the token exchange takes) [--ebay-setup file.xml]
        /// (the seller's store, discount profiles, site details); fixer: [--rates rates.json].
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 && !args[0].StartsWith("--") ? int.Parse(args[0]) : 5080;
            using (var s = new Server(port))
            {
                for (int i = 0; i + 1 < args.Length; i++)
                {
                    string[] acc = args[i + 1].Split(':');
                    if (args[i] == "--account")
                    {
                        var a = s.Web.AddAccount(acc[0], acc[1], acc.Length > 2 ? int.Parse(acc[2]) : 0);
                        a.EBayToken = acc.Length > 3 ? acc[3] : null;
                        string[] ad = acc.Length > 4 ? acc[4].Split(',') : null;
                        if (ad != null)
                            a.ShippingAddress = new JObject { ["addressLine1"] = ad[0], ["city"] = ad[1], ["state"] = ad[2], ["postalCode"] = ad[3], ["countryCode"] = ad[4] };
                    }
                    if (args[i] == "--files") s.Files.Folder = args[i + 1];
                    if (args[i] == "--ebay-code") s.Ebay.AddAuthCode(args[i + 1]);
                    if (args[i] == "--ebay-setup") s.Ebay.LoadSetUp(args[i + 1]);
                    if (args[i] == "--rates") s.Fixer.RatesFile = args[i + 1];
                }
                s.Start();
                Console.WriteLine("LocalServer listening on " + s.BaseUrl);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
