// Stand-in for the game's web server: plain GET pages on 127.0.0.1 (a password comes in a POSTed form, never
// in the address), JSON replies whose values are all strings (success "true"/"false"), users, scores and
// progress kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServerStandIn
{
	public class GameServer
	{
		class User { public string Id, Name, Email, Password, Subscribed = "0", Type = "0"; }
		class Score { public User User; public double Value; public string Text, Time; }

		static readonly string[] progressFields = { "level", "difficulty", "completed_tier", "is_d1", "is_d2", "is_d3", "game_mode", "score", "cliff_time", "is_cleared", "red_wax_count" };
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		readonly HttpListener listener = new HttpListener();
		readonly List<User> users = new List<User>();
		readonly Dictionary<string, Score> scores = new Dictionary<string, Score>();
		readonly Dictionary<string, SortedDictionary<int, Dictionary<string, string>>> progress = new Dictionary<string, SortedDictionary<int, Dictionary<string, string>>>();
		readonly Dictionary<string, Func<NameValueCollection, Dictionary<string, object>>> pages;
		int port;

		public string BaseUrl { get; private set; }

		public GameServer(int port)
		{
			this.port = port;
			pages = new Dictionary<string, Func<NameValueCollection, Dictionary<string, object>>> {
				{ "login.php", Login },
				{ "register.php", Register },
				{ "forgot_pass.php", q => ByEmail(q["email"]) == null ? Reply(false, "This email is not registered.") : Reply(true, "A password reset was sent to " + q["email"] + ".") },
				{ "get_profile.php", GetProfile },
				{ "update_profile.php", UpdateProfile },
				{ "login-facebook.php", LoginFacebook },
				{ "post_score.php", PostScore },
				{ "get_score.php", GetScore },
				{ "get_progress.php", GetProgress },
				{ "set_progress.php", SetProgress },
			};
		}

		public void Start()
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			BaseUrl = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(BaseUrl);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop() { listener.Close(); }

		// One thread answers the requests in turn, so the data needs no lock.
		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch { return; }
				string page = context.Request.Url.AbsolutePath.TrimStart('/');
				Func<NameValueCollection, Dictionary<string, object>> handler;
				Dictionary<string, object> reply;
				var fields = new NameValueCollection(context.Request.QueryString);
				fields.Remove("password");
				if (context.Request.HasEntityBody)
					using (var form = new System.IO.StreamReader(context.Request.InputStream)) fields.Add(System.Web.HttpUtility.ParseQueryString(form.ReadToEnd()));
				if (pages.TryGetValue(page, out handler))
					reply = handler(fields);
				else
				{
					context.Response.StatusCode = 404;
					reply = Reply(false, "No page " + page);
				}
				byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, json));
				context.Response.ContentType = "application/json; charset=utf-8";
				try { context.Response.OutputStream.Write(body, 0, body.Length); context.Response.Close(); } catch { }
			}
		}

		static Dictionary<string, object> Reply(bool success, string message, string listName = null, params Dictionary<string, string>[] rows)
		{
			var reply = new Dictionary<string, object> { { "success", success ? "true" : "false" }, { "message", message } };
			if (listName != null) reply[listName] = rows;
			return reply;
		}

		static Dictionary<string, string> Row(params string[] pairs)
		{
			var row = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2) row[pairs[i]] = pairs[i + 1];
			return row;
		}

		User ByEmail(string email) { return users.Find(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase)); }

		User ById(string id) { return users.Find(u => u.Id == id); }

		User Add(string name, string email, string type)
		{
			var user = new User { Id = (users.Count + 1).ToString(), Name = name, Email = email, Type = type };
			users.Add(user);
			return user;
		}

		Dictionary<string, object> Login(NameValueCollection q)
		{
			User user = ByEmail(q["email"]);
			if (user == null) return Reply(false, "This email is not registered.");
			if (user.Password == null || user.Password != q["password"]) return Reply(false, "Wrong password.");
			return Reply(true, "Logged in.", "data", Row("Name", user.Name, "Id", user.Id, "Email", user.Email));
		}

		Dictionary<string, object> Register(NameValueCollection q)
		{
			if (string.IsNullOrEmpty(q["name"]) || string.IsNullOrEmpty(q["email"]) || string.IsNullOrEmpty(q["password"]))
				return Reply(false, "Name, email and password are needed.");
			if (ByEmail(q["email"]) != null) return Reply(false, "This email is already registered.");
			User user = Add(q["name"], q["email"], "0");
			user.Password = q["password"];
			user.Subscribed = q["newsletter"] == "1" ? "1" : "0";
			return Reply(true, "Registered. Please log in.");
		}

		Dictionary<string, object> GetProfile(NameValueCollection q)
		{
			User user = ById(q["userid"]);
			if (user == null) return Reply(false, "Unknown user.");
			return Reply(true, "", "response", Row("Name", user.Name, "Email", user.Email, "Is_subscribed", user.Subscribed, "User Type", user.Type));
		}

		Dictionary<string, object> UpdateProfile(NameValueCollection q)
		{
			User user = ById(q["userid"]);
			if (user == null) return Reply(false, "Unknown user.");
			User owner = q["email"] == null ? null : ByEmail(q["email"]);
			if (owner != null && owner != user) return Reply(false, "This email is already registered.");
			if (!string.IsNullOrEmpty(q["name"])) user.Name = q["name"];
			if (!string.IsNullOrEmpty(q["email"])) user.Email = q["email"];
			if (!string.IsNullOrEmpty(q["password"])) user.Password = q["password"];
			if (q["newsletter"] != null) user.Subscribed = q["newsletter"] == "1" ? "1" : "0";
			return Reply(true, "Profile updated.", "response", Row("Name", user.Name, "Email", user.Email));
		}

		Dictionary<string, object> LoginFacebook(NameValueCollection q)
		{
			if (string.IsNullOrEmpty(q["email"])) return Reply(false, "An email is needed.");
			User user = ByEmail(q["email"]);
			bool isNew = user == null;
			if (isNew) user = Add(q["name"] ?? q["Name"] ?? "", q["email"], "1");
			if (q["newsletter"] != null) user.Subscribed = q["newsletter"] == "1" ? "1" : "0";
			return Reply(true, "Logged in.", "data", Row("Name", user.Name, "Id", user.Id, "Email", user.Email, "New_user", isNew ? "1" : "0"));
		}

		Dictionary<string, object> PostScore(NameValueCollection q)
		{
			User user = ById(q["userid"]);
			double value;
			if (user == null) return Reply(false, "Unknown user.");
			if (!double.TryParse(q["score"], out value)) return Reply(false, "The score is not a number.");
			string key = q["game_mode"] + "|" + user.Id;
			Score best;
			if (scores.TryGetValue(key, out best) && best.Value >= value) return Reply(true, "Score posted; your best score stays " + best.Text + ".");
			scores[key] = new Score { User = user, Value = value, Text = q["score"], Time = q["score_time"] ?? "" };
			return Reply(true, "Score posted.");
		}

		Dictionary<string, object> GetScore(NameValueCollection q)
		{
			int page, count;
			if (!int.TryParse(q["pgno"], out page) || page < 1) page = 1;
			if (!int.TryParse(q["no_of_records"], out count) || count < 1) count = 10;
			var rows = scores.Where(s => s.Key.StartsWith(q["game_mode"] + "|")).Select(s => s.Value).OrderByDescending(s => s.Value)
				.Skip((page - 1) * count).Take(count).Select(s => Row("Name", s.User.Name, "Email", s.User.Email, "Score", s.Text, "Score Time", s.Time)).ToArray();
			return rows.Length == 0 ? Reply(false, "No scores yet.") : Reply(true, "", "response", rows);
		}

		Dictionary<string, object> GetProgress(NameValueCollection q)
		{
			SortedDictionary<int, Dictionary<string, string>> levels;
			if (q["userid"] == null || !progress.TryGetValue(q["userid"], out levels)) return Reply(false, "No progress saved.");
			return Reply(true, "", "response", levels.Values.ToArray());
		}

		Dictionary<string, object> SetProgress(NameValueCollection q)
		{
			int level;
			if (ById(q["userid"]) == null) return Reply(false, "Unknown user.");
			if (!int.TryParse(q["level"], out level)) return Reply(false, "The level is not a number.");
			SortedDictionary<int, Dictionary<string, string>> levels;
			if (!progress.TryGetValue(q["userid"], out levels)) progress[q["userid"]] = levels = new SortedDictionary<int, Dictionary<string, string>>();
			levels[level] = progressFields.ToDictionary(f => f, f => q[f] ?? "");
			return Reply(true, "Progress saved.");
		}
	}
}
