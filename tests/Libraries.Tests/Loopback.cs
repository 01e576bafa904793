using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Libraries.Tests
{
    /// <summary>
    /// A one-route HTTP server on 127.0.0.1: answers every request with the set status and body.
    /// </summary>
    internal sealed class Loopback : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public int Status = 200;
        public string Body = "";
        public string ContentType = "application/json";

        /// <summary>
        /// Serving starts in the constructor, before an object initializer sets Status, Body or
        /// ContentType. These are read on each request, so the set values still apply.
        /// </summary>
        public Loopback()
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _ = ServeAsync();
        }

        public string Url { get; }

        /// <summary>
        /// Port 0 makes the OS pick an unused port; the probe is stopped so the caller can bind it.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task ServeAsync()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Closing the listener fails the pending wait, which ends the loop.
                    return;
                }
                var bytes = Encoding.UTF8.GetBytes(Body);
                context.Response.StatusCode = Status;
                context.Response.ContentType = ContentType;
                // The length is set before writing, so the body goes out with a Content-Length
                // rather than chunked.
                context.Response.ContentLength64 = bytes.Length;
                await context.Response.OutputStream.WriteAsync(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
