// Stand-in for the game's score server: postscore.php and gethighscore.php over HTTP on
// 127.0.0.1, keeping each player's best score in memory. Port and secret key are its settings.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class ScoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string secretKey;
	// vk_id -> the five lines of the player: photo, name, score, monet, vk_id
	readonly Dictionary<string, string[]> players = new Dictionary<string, string[]>();
	public readonly int port;

	// Port 0 takes a free one.
	public ScoreServer(int port, string secretKey)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		this.port = port;
		this.secretKey = secretKey;
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public string Url(string page) => "http://127.0.0.1:" + port + "/" + page;

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			byte[] answer = Encoding.UTF8.GetBytes(Answer(context.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body)));
			context.Response.OutputStream.Write(answer);
			context.Response.Close();
		}
	}

	string Answer(string path, NameValueCollection form)
	{
		lock (players)
		{
			if (path.EndsWith("/postscore.php")) return PostScore(form);
			if (path.EndsWith("/gethighscore.php"))
			{
				int.TryParse(form["limit"], out int limit);
				return string.Join("\n", players.Values.OrderByDescending(p => int.Parse(p[2])).Take(limit).SelectMany(p => p));
			}
			return "unknown page";
		}
	}

	string PostScore(NameValueCollection form)
	{
		string id = form["vk_id"] ?? "", photo = form["vk_photo"] ?? "", score = form["score"] ?? "";
		string signed = id + photo + score + form["monet"] + form["visits"] + secretKey;
		if (form["hash"] != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(signed))))
			return "error: wrong hash";
		if (!int.TryParse(score, out int points)) return "error: wrong score";
		if (!players.TryGetValue(id, out string[] old) || int.Parse(old[2]) < points)
			players[id] = new[] { photo, form["vk_name"] ?? "", score, form["monet"] ?? "", id };
		return "done";
	}

	public void Dispose() => listener.Close();
}
