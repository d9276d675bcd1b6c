/*
 * Minimal HTTP server for tests that serves fixed bodies from a path-keyed map. It finds a free
 * loopback port by briefly binding a `TcpListener` to port 0, then listens there. A background
 * loop answers each request with status 200 and the stored body, or 404 for an unknown path.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>An HTTP server on 127.0.0.1 that answers GET requests with the bodies a test gives it by path.</summary>
public sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, byte[]> bodies = new Dictionary<string, byte[]>();
    public readonly string Url;

    public LocalServer()
    {
        // Port 0 lets the system choose a free port, which is read back and released for the
        // `HttpListener` to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url);
        listener.Start();
        Task.Run(Serve);
    }

    /// <summary>
    /// The path is stored without a leading slash, matching the trimmed request path. The full URL
    /// is returned for the test to fetch.
    /// </summary>
    public string Add(string path, string body) { bodies[path] = Encoding.UTF8.GetBytes(body); return Url + path; }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            // Once `Dispose` stops the listener, the pending wait throws and the loop ends.
            try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            byte[] body;
            lock (bodies) bodies.TryGetValue(path, out body);
            context.Response.StatusCode = body == null ? 404 : 200;
            if (body != null) await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
            context.Response.Close();
        }
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
