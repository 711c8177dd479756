// Stand-in for the game's leaderboard server, which is not rebuilt here: a small HTTP server on a loopback port that
// takes what LeaderBoardAndroid sends. /[j] (normal) or /[i] (chaos) followed by a record (M the name, g the days)
// stores a score; /[j] or /[i] alone answers with that list, fewest days first, at most twenty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using MyUtils;

public class LeaderboardServer
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, List<KeyValuePair<string, int>>> lists = new Dictionary<string, List<KeyValuePair<string, int>>>
	{
		{ "j", new List<KeyValuePair<string, int>>() },
		{ "i", new List<KeyValuePair<string, int>>() }
	};

	public LeaderboardServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string answer = Answer(Uri.UnescapeDataString(context.Request.RawUrl.Substring(1)));
			byte[] body = Encoding.UTF8.GetBytes(answer ?? "unknown list");
			context.Response.StatusCode = answer == null ? 404 : 200;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	string Answer(string request)
	{
		PushString info = new PushString(request);
		string key = info.ContainKeyNew("j") ? "j" : info.ContainKeyNew("i") ? "i" : null;
		if (key == null) return null;
		List<KeyValuePair<string, int>> list = lists[key];
		lock (list)
		{
			if (info.ContainKeyNew("M"))
			{
				list.Add(new KeyValuePair<string, int>(info.GetStringNew("M"), info.GetInt("g")));
				return "ok";
			}
			string[] lines = list.OrderBy(p => p.Value).Take(20).Select(p => PushString.SetString("M", p.Key) + PushString.PackInt("g", p.Value)).ToArray();
			return PushString.SetStrings("leaderboard", lines);
		}
	}

	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 18888;
		new LeaderboardServer(port);
		Console.WriteLine("leaderboard server on 127.0.0.1:" + port + "; point the game at it with the setting LeaderboardServer = 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}
}
