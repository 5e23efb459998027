// Stands in for the game's score server: logs users in from users.json, keeps their scores in memory and answers leaderboard and score calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class ScoreServer {
	public class User {
		public string email;
		public string password;
		public string first_name;
		public string last_name;
		public int highscore;
	}

	readonly HttpListener listener = new HttpListener();
	readonly List<User> users;
	readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

	public ScoreServer(int port, string usersFile) {
		users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(usersFile), json);
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public static void Main(string[] args) {
		int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
		new ScoreServer(port, Path.Combine(AppContext.BaseDirectory, "users.json"));
		Console.WriteLine("score server on http://127.0.0.1:" + port + "/");
		Task.Delay(-1).Wait();
	}

	public void Stop() {
		listener.Close();
	}

	async Task Serve() {
		while (listener.IsListening) {
			HttpListenerContext context;
			try {
				context = await listener.GetContextAsync();
			} catch (Exception) {
				return;
			}
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			Dictionary<string, string> form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
				.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : string.Empty));
			string auth = context.Request.Headers["Authorization"] ?? string.Empty;
			(int status, object answer) = Answer(context.Request.Url.AbsolutePath.Trim('/'), form, auth.StartsWith("Bearer ") ? auth.Substring(7) : string.Empty);
			byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes);
			context.Response.Close();
		}
	}

	(int, object) Answer(string path, Dictionary<string, string> form, string token) {
		lock (users) {
			if (path == "authenticate") {
				User user = users.FirstOrDefault(u => u.email == form.GetValueOrDefault("username") && u.password == form.GetValueOrDefault("password"));
				if (user == null) {
					return (400, new { error = "wrong email or password" });
				}
				string newToken = Guid.NewGuid().ToString("N");
				tokens[newToken] = user;
				return (200, new { token = newToken });
			}
			if (path != "leaderboard" && path != "gamepoint") {
				return (404, new { error = "not found" });
			}
			if (!tokens.TryGetValue(token, out User caller)) {
				return (401, new { error = "unknown token" });
			}
			if (path == "gamepoint") {
				if (!int.TryParse(form.GetValueOrDefault("gamepoint"), out int gamepoint)) {
					return (400, new { error = "no gamepoint" });
				}
				caller.highscore = Math.Max(caller.highscore, gamepoint);
				return (200, new { position = Ranked().IndexOf(caller) + 1, gamepoint, highscore = caller.highscore });
			}
			List<User> ranked = Ranked();
			return (200, new { top = ranked.Take(5).Select(u => Row(ranked, u, caller)), user_position = new[] { Row(ranked, caller, caller) } });
		}
	}

	List<User> Ranked() {
		return users.OrderByDescending(u => u.highscore).ToList();
	}

	static object Row(List<User> ranked, User user, User caller) {
		int rank = ranked.IndexOf(user) + 1;
		return new { rank, user.first_name, user.last_name, user.highscore, is_player = user == caller, rank_image_id = rank <= 3 ? rank - 1 : 3 };
	}
}
