// Stand-in of the game's ranking server, on 127.0.0.1 only. The game reaches it as its HTTP proxy
// (http_proxy=http://127.0.0.1:PORT), so requests come in the absolute form. It keeps, per device
// token, the name, the best points, the platform and when they came, in memory, and answers the
// JSON that RankingFacade reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class RankingServer
{
	class Player
	{
		public string name = "", os = "";
		public int points;
		public DateTime when;
		public bool scored;
	}

	readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
	readonly TcpListener listener;

	public RankingServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(serve) { IsBackground = true }.Start();
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public static void Main(string[] args)
	{
		var server = new RankingServer(int.Parse(args[0]));
		Console.WriteLine("Ranking server on 127.0.0.1:" + server.Port + "; end with Ctrl+C");
		Thread.Sleep(Timeout.Infinite);
	}

	void serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			new Thread(() => answer(client)) { IsBackground = true }.Start();
		}
	}

	void answer(TcpClient client)
	{
		try
		{
			using (client)
			using (NetworkStream stream = client.GetStream())
			{
				client.ReceiveTimeout = 5000;
				var reader = new StreamReader(stream, Encoding.ASCII);
				string[] request = (reader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(reader.ReadLine())) { }
				string body = request.Length > 1 ? Answer(request[1]) : "{\"status\":-1}";
				byte[] bytes = Encoding.UTF8.GetBytes(body);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
		catch (Exception) { }
	}

	/// <summary>The JSON answer to a request target, absolute or not.</summary>
	public string Answer(string target)
	{
		Uri uri = new Uri(new Uri("http://localhost/"), target);
		string[] path = uri.AbsolutePath.Trim('/').Split('/');
		var query = new Dictionary<string, string>();
		foreach (string pair in uri.Query.TrimStart('?').Split('&').Where(p => p.Length > 0))
		{
			string[] kv = pair.Split(new[] { '=' }, 2);
			query[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
		}
		string token;
		lock (players)
		{
			if (path.Length == 4 && path[0] == "user" && path[1] == "name")
			{
				string name;
				if (!query.TryGetValue("name", out name)) return "{\"status\":-1}";
				player(path[3]).name = name;
				return "{\"status\":0}";
			}
			if (!query.TryGetValue("token", out token) || token.Length == 0) return "{\"status\":-1}";
			if (path.Length == 3 && path[0] == "game" && path[1] == "score")
			{
				Player p = player(token);
				string value;
				if (query.TryGetValue("name", out value)) p.name = value;
				int points;
				if (query.TryGetValue("points", out value) && int.TryParse(value, out points) && (!p.scored || points > p.points))
				{
					p.points = points;
					p.os = query.ContainsKey("os") ? query["os"] : "";
					p.when = DateTime.UtcNow;
					p.scored = true;
				}
				return "{\"status\":0}";
			}
			if (path.Length == 4 && path[0] == "game" && path[1] == "ranking")
				return ranking(path[2], token);
		}
		return "{\"status\":-1}";
	}

	Player player(string token)
	{
		Player p;
		if (!players.TryGetValue(token, out p)) players[token] = p = new Player();
		return p;
	}

	string ranking(string period, string token)
	{
		TimeSpan age = period == "day" ? TimeSpan.FromDays(1) : period == "week" ? TimeSpan.FromDays(7) : TimeSpan.MaxValue;
		DateTime now = DateTime.UtcNow;
		var rows = players.Where(kv => kv.Value.scored && (age == TimeSpan.MaxValue || now - kv.Value.when <= age))
			.OrderByDescending(kv => kv.Value.points).ThenBy(kv => kv.Value.when)
			.Select((kv, i) => new { token = kv.Key, position = i + 1, p = kv.Value }).ToList();
		var mine = rows.FirstOrDefault(r => r.token == token);
		var shown = rows.Take(10).ToList();
		if (mine != null && mine.position > 10) shown.Add(mine);
		string list = string.Join(",", shown.Select(r => "{\"position\":" + r.position + ",\"name\":" + quote(r.p.name)
			+ ",\"os\":" + quote(r.p.os) + ",\"points\":" + r.p.points + "}"));
		return "{\"status\":0,\"ranking\":[" + list + "],\"my_position\":" + (mine == null ? 0 : mine.position) + "}";
	}

	static string quote(string s)
	{
		return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
	}
}
