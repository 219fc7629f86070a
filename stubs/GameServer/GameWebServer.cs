// Stands in for the game's web server (the online back end the game's client classes reach
// through Web); it is not the real thing. A small HTTP server on 127.0.0.1 that keeps in memory
// what is posted (profiles, scores, events) and answers queries computed from it, as JSON.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public sealed class GameWebServer : IDisposable
{
    readonly HttpListener _listener = new HttpListener();
    readonly object _lock = new object();
    readonly Dictionary<string, NameValueCollection> _profiles = new Dictionary<string, NameValueCollection>();
    readonly Dictionary<string, Dictionary<string, object>> _scores = new Dictionary<string, Dictionary<string, object>>();
    readonly List<Dictionary<string, object>> _events = new List<Dictionary<string, object>>();
    int _lastEventId;

    public readonly string url;

    /// <summary>Listens on a free port of 127.0.0.1.</summary>
    public GameWebServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        url = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(url + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); } catch { return; }
            var request = context.Request;
            var args = HttpUtility.ParseQueryString(request.Url.Query);
            if (request.HttpMethod == "POST") args.Add(HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd()));
            object reply;
            // A bad query (a missing or malformed argument) is answered with its error.
            try { lock (_lock) reply = Answer(request.HttpMethod + " " + request.Url.AbsolutePath, args); }
            catch (Exception e) { reply = Error(e.Message); }
            if (reply == null) context.Response.StatusCode = 404;
            var body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply ?? Error("no route " + request.Url.AbsolutePath)));
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    object Answer(string route, NameValueCollection args)
    {
        switch (route)
        {
            case "POST /profiles":
                _profiles[args["id"]] = args;
                return new { ok = true };
            case "GET /profiles/top":
                // The best PvP players: the profiles held, by level, then experience.
                return new { players = _profiles.Values.OrderByDescending(p => int.Parse(p["level"] ?? "0")).ThenByDescending(p => int.Parse(p["experience"] ?? "0"))
                    .Take(int.Parse(args["count"] ?? "50")).Select(p => new Dictionary<string, object> { { "_id", p["id"] }, { "identities", (p["identities"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries) },
                        { "userName", p["userName"] }, { "level", int.Parse(p["level"] ?? "0") }, { "experience", int.Parse(p["experience"] ?? "0") }, { "platform", p["platform"] } }).ToArray() };
            case "GET /profiles":
                var profile = Profile(args["id"]);
                return profile == null ? Error("no profile " + args["id"]) : new Dictionary<string, object> { { "profile", profile } };
            case "POST /scores":
                // Each player keeps his best score on each board.
                var key = args["board"] + "/" + args["id"];
                int score = int.Parse(args["score"]);
                Dictionary<string, object> old;
                if (!_scores.TryGetValue(key, out old) || (int)old["score"] < score)
                    _scores[key] = new Dictionary<string, object> { { "board", args["board"] }, { "id", args["id"] }, { "userName", args["userName"] }, { "score", score } };
                return new { ok = true };
            case "GET /scores":
                var records = _scores.Values.Where(r => (string)r["board"] == args["board"]);
                if (args["friendsOf"] != null)
                {
                    var friends = (_profiles.GetValueOrDefault(args["friendsOf"])?["friends"] ?? "").Split(',');
                    records = records.Where(r => friends.Contains((string)r["id"]));
                }
                return new { records = records.OrderByDescending(r => (int)r["score"]).Take(int.Parse(args["count"] ?? "50")).ToArray() };
            case "POST /events":
                // A battle lost by the receiver: the sender's name and country come from his profile.
                var sender = Profile(args["senderId"]);
                if (sender == null) return Error("no profile " + args["senderId"]);
                _events.Add(new Dictionary<string, object> { { "id", (++_lastEventId).ToString() }, { "receiverId", args["receiverId"] }, { "senderId", args["senderId"] },
                    { "senderName", sender["userName"] }, { "senderCountryCode", sender["countryCode"] }, { "amount", int.Parse(args["amount"]) } });
                return new { id = _lastEventId.ToString() };
            case "GET /events":
                return new { events = _events.Where(e => (string)e["receiverId"] == args["id"]).ToArray() };
            case "POST /events/remove":
                var ids = args["ids"].Split(',');
                return new { removed = _events.RemoveAll(e => ids.Contains((string)e["id"])) };
        }
        return null;
    }

    /// <summary>
    /// A profile as others see it: what a victory over its player can take, a tenth of his money
    /// and special resource.
    /// </summary>
    Dictionary<string, object> Profile(string id)
    {
        NameValueCollection p;
        if (id == null || !_profiles.TryGetValue(id, out p)) return null;
        return new Dictionary<string, object> { { "id", id }, { "userName", p["userName"] }, { "countryCode", p["countryCode"] },
            { "maxSteelMoney", int.Parse(p["money"] ?? "0") / 10 }, { "maxSteelSpecResources", int.Parse(p["specRes"] ?? "0") / 10 } };
    }

    static object Error(string text)
    {
        return new { error = text };
    }

    public void Dispose()
    {
        _listener.Stop();
    }
}
