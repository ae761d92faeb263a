// Stand-in for the game's save server: a small HTTP listener on loopback. It stores the save JSON
// posted to "set" per player UUID, returns it from "get" (an unknown UUID gets 404), and stores the
// user tag posted to "usertag". Only for this machine; the game's URLs come from BONSAI_API_URL.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class SaveServer
{
	readonly HttpListener listener = new HttpListener();
	public readonly ConcurrentDictionary<string, string> Saves = new ConcurrentDictionary<string, string>();
	public readonly ConcurrentDictionary<string, string> Tags = new ConcurrentDictionary<string, string>();

	public SaveServer(string baseUrl)
	{
		listener.Prefixes.Add(baseUrl.EndsWith("/") ? baseUrl : baseUrl + "/");
		listener.Start();
		Task.Run(Loop);
	}

	async Task Loop()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await listener.GetContextAsync(); } catch { return; }
			string id = ctx.Request.QueryString["id"] ?? "";
			string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string path = ctx.Request.Url.AbsolutePath, answer = "ok";
			int status = 200;
			if (path.EndsWith("/set")) Saves[id] = body;
			else if (path.EndsWith("/usertag")) Tags[id] = ctx.Request.QueryString["himo"];
			else if (path.EndsWith("/get")) { if (!Saves.TryGetValue(id, out answer)) { status = 404; answer = "unknown id"; } }
			else { status = 404; answer = "not found"; }
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.StatusCode = status;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	public void Stop() { listener.Stop(); }
}
