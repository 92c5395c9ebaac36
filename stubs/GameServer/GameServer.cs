// Stand-in for the game's HTTP server: an HttpListener on a loopback port that routes each posted request by its
// path to a handler and answers with the handler's JSON; the routes, state and system data are in Routes.cs and Store.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class Request
    {
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();

        public string this[string field] { get { return Form.TryGetValue(field, out string v) ? v : null; } }
    }

    public class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Request, string>> routes = new Dictionary<string, Func<Request, string>>();
        readonly List<Request> received = new List<Request>();

        // The game's routes (Routes.cs), over the accounts and system data in data/, are there from the start.
        public Server() { Routes.Register(this); }

        // The server's local time: the free-stamina hours and the day's counters follow it (a test may set it).
        public Func<DateTime> Clock = () => DateTime.Now;

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        // What the server received, oldest first (the tests read it).
        public List<Request> Received { get { lock (received) return new List<Request>(received); } }

        public void Route(string path, Func<Request, string> handler) { routes[path] = handler; }

        // Starts listening on 127.0.0.1 at the given port (0: a free one).
        public void Start(int port)
        {
            Port = port == 0 ? FreePort() : port;
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Stop() { listener.Close(); }

        static int FreePort()
        {
            var l = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(ctx));
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            var req = new Request { Path = ctx.Request.Url.AbsolutePath };
            string body;
            try { body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd(); }
            catch (Exception e) when (Gone(e)) { return; }
            ParseForm(ctx.Request.Url.Query.TrimStart('?'), req.Form);
            ParseForm(body, req.Form);
            lock (received) received.Add(req);
            int status = 200;
            string reply;
            try
            {
                Func<Request, string> handler;
                lock (routes) routes.TryGetValue(req.Path, out handler);
                if (handler == null) { status = 404; reply = "not found"; }
                else lock (this) reply = handler(req);
            }
            catch (Exception e) { status = 500; reply = e.Message; }
            byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e) when (Gone(e)) { }
        }

        // the server was stopped, or the client went away, while a request was being answered
        static bool Gone(Exception e) { return e is IOException || e is ObjectDisposedException || e is HttpListenerException; }

        // The client joins its post fields unencoded ("a=1&b=2"); a value is decoded only where it is percent-encoded.
        static void ParseForm(string text, Dictionary<string, string> form)
        {
            if (string.IsNullOrEmpty(text)) return;
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                form[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
            }
        }
    }
}
