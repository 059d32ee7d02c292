// Stand-in for the ChopUP leaderboard server, the game's own backend (ChopUPProfileManager.serverUrl):
// a small HTTP service on loopback that keeps players and their latest scores in memory. It answers
// the form posts (name, device, score) of ChopUPProfileManager: "/players" registers the player,
// "/scores" keeps the score; both answer the rankings {"rank":n,"leaderboard":[[name,"score"],...]},
// best first, at most five rows, with this player's place by score (1 for the best).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public class ChopUPServer {
	const int rows = 5;
	readonly HttpListener listener = new HttpListener();
	// Name and latest score by device.
	readonly Dictionary<string, KeyValuePair<string, int>> players = new Dictionary<string, KeyValuePair<string, int>>();

	/// <summary>Serves on the loopback port, or answers null when something listens there already.</summary>
	public static ChopUPServer Start(int port) {
		ChopUPServer server = new ChopUPServer();
		server.listener.Prefixes.Add("http://localhost:" + port + "/");
		try {
			server.listener.Start();
		}
		catch (HttpListenerException) {
			return null;
		}
		new Thread(server.Serve) { IsBackground = true }.Start();
		return server;
	}

	void Serve() {
		while (listener.IsListening) {
			HttpListenerContext context = listener.GetContext();
			try {
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				int status = Answer(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body), out string answer);
				byte[] bytes = Encoding.UTF8.GetBytes(answer);
				context.Response.StatusCode = status;
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (IOException) {
				// The game left before its answer: the next one is served.
			}
		}
	}

	int Answer(string request, NameValueCollection form, out string answer) {
		string name = form["name"], device = form["device"];
		int score = 0;
		answer = "{}";
		if (request != "POST /players" && request != "POST /scores") {
			return 404;
		}
		if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(device) || request == "POST /scores" && !int.TryParse(form["score"], out score)) {
			return 400;
		}
		KeyValuePair<string, int> known;
		if (request == "POST /players" && players.TryGetValue(device, out known)) {
			score = known.Value;
		}
		players[device] = new KeyValuePair<string, int>(name, score);
		List<KeyValuePair<string, int>> best = players.Values.OrderByDescending(p => p.Value).ThenBy(p => p.Key).ToList();
		answer = JsonSerializer.Serialize(new {
			rank = 1 + best.Count(p => p.Value > score),
			leaderboard = best.Take(rows).Select(p => new[] { p.Key, p.Value.ToString() })
		});
		return 200;
	}
}
