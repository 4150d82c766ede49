// Stand-in support: the small loopback HTTP server that the stand-ins of the outside servers are built on.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Stubs.Servers
{
    public abstract class StubHttpServer
    {
        HttpListener listener;

        /// <summary>http://127.0.0.1:port/ while running.</summary>
        public string BaseUrl { get; private set; }

        /// <summary>Listens on a free loopback port and answers on a background loop; returns BaseUrl.</summary>
        public string Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            var running = listener;
            Task.Run(() => Loop(running));
            return BaseUrl;
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        async Task Loop(HttpListener running)
        {
            while (running.IsListening)
            {
                HttpListenerContext context;
                try { context = await running.GetContextAsync(); }
                catch (Exception) { return; } // closed by Stop
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            (int status, string type, byte[] body) reply;
            try { reply = Handle(context.Request) ?? Text(404, "text/plain", "not found"); }
            catch (Exception e) { reply = Text(500, "text/plain", e.Message); }
            var response = context.Response;
            try
            {
                response.StatusCode = reply.status;
                response.ContentType = reply.type;
                response.ContentLength64 = reply.body.Length;
                response.OutputStream.Write(reply.body, 0, reply.body.Length);
                response.Close();
            }
            catch (Exception) { response.Abort(); } // the client went away
        }

        /// <summary>The answer to one request, or null for 404.</summary>
        protected abstract (int status, string type, byte[] body)? Handle(HttpListenerRequest request);

        protected static (int status, string type, byte[] body) Text(int status, string type, string body)
        {
            return (status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(body));
        }
    }
}
