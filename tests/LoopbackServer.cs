using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>A loopback HTTP server: serves the files put in it and counts the requests for each path.</summary>
public sealed class LoopbackServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly ConcurrentDictionary<string, byte[]> files = new ConcurrentDictionary<string, byte[]>();
	readonly ConcurrentDictionary<string, int> hits = new ConcurrentDictionary<string, int>();
	public readonly string Url;

	public LoopbackServer()
	{
		Url = "http://127.0.0.1:" + FreePort() + "/";
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	/// <summary>A loopback port nothing listens on.</summary>
	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	public void Put(string path, string text) { Put(path, Encoding.UTF8.GetBytes(text)); }
	public void Put(string path, byte[] body) { files["/" + path] = body; }
	public int Hits(string path) { int n; return hits.TryGetValue("/" + path, out n) ? n : 0; }

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); } catch { return; }
			string path = ctx.Request.Url.AbsolutePath;
			hits.AddOrUpdate(path, 1, (k, v) => v + 1);
			byte[] body;
			ctx.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
			body = body ?? new byte[0];
			ctx.Response.ContentLength64 = body.Length;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }
}
