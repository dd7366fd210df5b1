// Stand-in for the game's score server (user_add.php and check.php at api.game-studio.example,
// score.php at api.game-scores.example): a console program on 127.0.0.1 that keeps in memory what
// is posted to it and computes every answer from that. Start it with
//     dotnet run --project stubs/GameServer -- PORT
// and set WWW_HOST=127.0.0.1:PORT for the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, string> names = new Dictionary<string, string>();
	readonly List<(string id, int score, DateTime time)> scores = new List<(string, int, DateTime)>();

	/// <summary>The time that a posted score is kept with, and that the periods count back from.</summary>
	public Func<DateTime> Clock = () => DateTime.UtcNow;

	public GameServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop() => listener.Close();

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
			{
				return;
			}
			Dictionary<string, string> form = new StreamReader(context.Request.InputStream).ReadToEnd()
				.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
			object answer;
			lock (scores)
				answer = Answer(context.Request.Url.AbsolutePath, form);
			context.Response.StatusCode = answer == null ? 400 : 200;
			byte[] body = Encoding.UTF8.GetBytes(answer == null ? "bad request" : JsonSerializer.Serialize(answer));
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	/// <summary>The answer to a form posted to that path; null for an unknown path or a missing field.</summary>
	object Answer(string path, Dictionary<string, string> form)
	{
		form.TryGetValue("fb_id", out string id);
		switch (path)
		{
			case "/user_add.php" when id != null && form.ContainsKey("name"):
				names[id] = form["name"];
				return new { score_data = Best(id) };
			case "/score.php" when id != null && int.TryParse(form.GetValueOrDefault("score"), out int score):
				scores.Add((id, score, Clock()));
				return new { score_data = Best(id) };
			case "/check.php" when form.ContainsKey("report"):
				Dictionary<string, object> report = new Dictionary<string, object>
				{
					["week"] = new { data = Board(7) },
					["monthly"] = new { data = Board(30) },
					["all_time"] = new { data = Board(null) },
				};
				if (id != null)
					report["score"] = new { score = Best(id) };
				return report;
			default:
				return null;
		}
	}

	int Best(string id) => scores.Where(s => s.id == id).Select(s => s.score).DefaultIfEmpty(0).Max();

	/// <summary>Each player's best score of the last days (all time when null), highest first.</summary>
	object[] Board(int? days) =>
		scores.Where(s => days == null || s.time > Clock().AddDays(-days.Value))
			.GroupBy(s => s.id)
			.Select(g => new { name = names.GetValueOrDefault(g.Key, ""), score = g.Max(s => s.score) })
			.OrderByDescending(p => p.score)
			.ToArray<object>();

	static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new GameServer(port).Start();
		Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
		Thread.Sleep(Timeout.Infinite);
	}
}
