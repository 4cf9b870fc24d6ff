// Stand-in for the console platform's REST server: a small working replacement on 127.0.0.1 that
// answers every URL that LanreTro's DesktopService builds, from what it was sent.
// `dotnet run --project stubs/PlatformServer -- PORT [FOLDER]`. Each reply is
// {"sid":…,"body":…,"time":…}. Connect gives a session to the device; save-score keeps the
// device's best score and reads its whole-number data; top50 lists the kept scores best first;
// save-state/state keep and give back the device's data; set-complete/list keep achievements;
// game events are recorded. It holds no products, so nothing is purchased and no item has a URL,
// and a purchase is always answered unpaid. Any other path is a file from FOLDER (downloads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace PlatformServer
{
	public class Server
	{
		readonly HttpListener listener = new HttpListener();
		readonly string folder;
		readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
		readonly Dictionary<string, int> scores = new Dictionary<string, int>();
		readonly Dictionary<string, string> states = new Dictionary<string, string>();
		readonly Dictionary<string, List<string>> achievements = new Dictionary<string, List<string>>();
		public readonly List<string> GameEvents = new List<string>();

		public static int Main(string[] args)
		{
			Start(int.Parse(args[0]), args.Length > 1 ? args[1] : ".");
			Console.WriteLine("platform server stand-in on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		public static Server Start(int port, string folder)
		{
			var server = new Server(folder);
			server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.listener.Start();
			Task.Run(server.Serve);
			return server;
		}

		Server(string folder) { this.folder = folder; }

		public void Stop() { listener.Close(); }

		async Task Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = await listener.GetContextAsync(); }
				catch (Exception) { return; }
				int status = 200;
				byte[] reply;
				lock (sessions)
				{
					try { reply = Answer(context.Request.RawUrl, ref status); }
					catch (Exception e) { status = 500; reply = Encoding.UTF8.GetBytes(e.Message); }
				}
				context.Response.StatusCode = status;
				context.Response.ContentLength64 = reply.Length;
				await context.Response.OutputStream.WriteAsync(reply, 0, reply.Length);
				context.Response.Close();
			}
		}

		byte[] Answer(string rawUrl, ref int status)
		{
			string url = Uri.UnescapeDataString(rawUrl);
			int q = url.IndexOf('?');
			string query = q < 0 ? "" : url.Substring(q + 1);
			string path = q < 0 ? url : url.Substring(0, q);
			Match session = Regex.Match(path, ";jsessionid=([^/;]*)");
			string sid = session.Success ? session.Groups[1].Value : "";
			path = Regex.Replace(path, ";jsessionid=[^/;]*", "");
			Match m;
			string device = sessions.TryGetValue(sid, out string d) ? d : null;

			if ((m = Regex.Match(path, "^/api/rest/connect/stick/([^/]+)/([^/]+)/view\\.json$")).Success)
			{
				sid = Guid.NewGuid().ToString("N").ToUpperInvariant();
				sessions[sid] = m.Groups[2].Value;
				return Reply(sid, new { device = m.Groups[1].Value, deviceId = m.Groups[2].Value });
			}
			if (!path.StartsWith("/api/rest/")) return File(path, ref status);
			if ((m = Regex.Match(path, "/game/[^/]+/leadrboard/top50/view\\.json$")).Success)
				return Reply(sid, scores.OrderByDescending(s => s.Value).Take(50).Select((s, i) => new { position = i + 1, userPlayTag = s.Key, score = s.Value }));
			if ((m = Regex.Match(path, "/analytics/game-event/([^/]+)/event/([^/]+)/view\\.json$")).Success)
			{
				GameEvents.Add(m.Groups[2].Value + " " + query);
				return Reply(sid, new { game = m.Groups[1].Value, gameEvent = m.Groups[2].Value, data = query });
			}
			if (device == null) { status = 401; return Encoding.UTF8.GetBytes("no session"); }
			if ((m = Regex.Match(path, "/game/[^/]+/save-score/(\\d+)/extend/view\\.json$")).Success)
			{
				int score = int.Parse(m.Groups[1].Value), data = int.Parse(query.Substring(5));
				scores[device] = Math.Max(score, scores.TryGetValue(device, out int best) ? best : 0);
				return Reply(sid, new { score, data });
			}
			if (Regex.IsMatch(path, "/game/[^/]+/save-state/view\\.json$"))
			{
				states[device] = query.StartsWith("data=") ? query.Substring(5) : query;
				return Reply(sid, states[device]);
			}
			if (Regex.IsMatch(path, "/game/[^/]+/state/view\\.json$"))
				return Reply(sid, states.TryGetValue(device, out string state) ? state : null);
			if (!achievements.ContainsKey(device)) achievements[device] = new List<string>();
			if ((m = Regex.Match(path, "/user/achievement/([^/]+)/set-complete/view\\.json$")).Success)
			{
				if (!achievements[device].Contains(m.Groups[1].Value)) achievements[device].Add(m.Groups[1].Value);
				return Reply(sid, m.Groups[1].Value);
			}
			if (Regex.IsMatch(path, "/user/game/[^/]+/achievement/list/view\\.json$"))
				return Reply(sid, achievements[device].Select(id => new { id, isCurrentUserOwner = 1 }));
			if (Regex.IsMatch(path, "/game/[^/]+/products(/purchased)?/view\\.json$"))
				return Reply(sid, new object[0]);
			if ((m = Regex.Match(path, "/wallet/payment/game/[^/]+/product/([^/]+)/init-transaction/do/view\\.json$")).Success)
				return Reply(sid, new { product = m.Groups[1].Value, paid = false });
			status = 404;
			return Encoding.UTF8.GetBytes(Regex.IsMatch(path, "/game/[^/]+/url/view\\.json$") ? "item not purchased" : "unknown call");
		}

		byte[] File(string path, ref int status)
		{
			string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
			if (file.StartsWith(Path.GetFullPath(folder)) && System.IO.File.Exists(file)) return System.IO.File.ReadAllBytes(file);
			status = 404;
			return Encoding.UTF8.GetBytes("no such file");
		}

		static byte[] Reply(string sid, object body)
		{
			string time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
			return Encoding.UTF8.GetBytes(JsonSerializer.Serialize(new Dictionary<string, object> { { "sid", sid }, { "body", body }, { "time", time } }));
		}
	}
}
