/*
 * Tests Web requests against an HttpListener that the constructor starts on a free loopback port.
 * Its Serve loop runs on a background task and answers each request by path: echo returns the
 * method, query string and form body as JSON so tests can read back what was sent; refuse returns
 * an error field; flag.png returns a 2 by 3 PNG and counts hits; any other path gets 404. Run
 * starts a request with a completion callback and advances engine frames until that callback
 * fires. Dispose stops the listener, which ends the loop.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// Web against a small server of the test's own on 127.0.0.1.
/// </summary>
public class WebTests : GameTest
{
    readonly HttpListener _listener = new HttpListener();
    readonly string _server;
    int _textureRequests;

    public WebTests()
    {
        // Binding port 0 lets the OS pick a free port; the probe is stopped so the HttpListener
        // can claim that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(_server + "/");
        _listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            // Once Dispose stops the listener, GetContextAsync throws, and returning here ends the
            // Serve task.
            try { context = await _listener.GetContextAsync(); } catch { return; }
            var request = context.Request;
            byte[] body;
            switch (request.Url.AbsolutePath)
            {
                case "/echo":
                    // The raw body is inserted into the reply as is, so a form of score=120 comes
                    // back as "score=120".
                    var form = new StreamReader(request.InputStream).ReadToEnd();
                    body = Encoding.UTF8.GetBytes("{\"method\":\"" + request.HttpMethod + "\",\"query\":\"" + request.Url.Query + "\",\"form\":\"" + form + "\"}");
                    break;
                case "/refuse":
                    body = Encoding.UTF8.GetBytes("{\"error\":\"not allowed\"}");
                    break;
                case "/flag.png":
                    // Read by TextureIsFetchedOnceThenCached to show that only the first fetch
                    // reached the server.
                    _textureRequests++;
                    body = new Texture2D(2, 3).EncodeToPNG();
                    break;
                default:
                    // Web is expected to report an error text that starts with this status code.
                    context.Response.StatusCode = 404;
                    body = new byte[0];
                    break;
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    /// <summary>
    /// The callback stores the result and sets done; the test fails if FramesUntil returns false
    /// before done is set.
    /// </summary>
    static T Run<T>(Action<Action<T>> start) where T : class
    {
        T result = null;
        bool done = false;
        start(r => { result = r; done = true; });
        Assert.True(Engine.FramesUntil(() => done, 2000));
        return result;
    }

    [Fact]
    public void GetSendsArgumentsInTheQuery()
    {
        var web = new Web(_server, "echo");
        web["name"] = "Jack Sparrow";
        web["level"] = 3;

        var hash = Run<JsonHash>(web.Get);

        Assert.Equal("GET", hash.GetString("method"));
        // The space in the value arrives as a plus sign, and the arguments appear in the order
        // they were set.
        Assert.Equal("?name=Jack+Sparrow&level=3", hash.GetString("query"));
        Assert.False(web.hasError);
    }

    [Fact]
    public void PostSendsArgumentsAsAForm()
    {
        var web = new Web(_server, "echo");
        web["score"] = 120;

        var text = Run<string>(web.Post);

        Assert.Equal("POST", JsonHash.FromString(text).GetString("method"));
        Assert.Equal("score=120", JsonHash.FromString(text).GetString("form"));
    }

    [Fact]
    public void ErrorFieldOfAReplyIsAnError()
    {
        var web = Run<Web>(new Web(_server, "refuse").Get);

        Assert.Equal("not allowed", web.error);
        Assert.Throws<UnityException>(() => web.Check());
    }

    [Fact]
    public void FailedRequestIsSkippedOrReported()
    {
        bool called = false;
        // With the default skipOnError, a failed request must never invoke the callback, which is
        // checked after 50 frames.
        new Web(_server, "missing").Get((Web w) => called = true);
        Engine.Frames(50);
        Assert.False(called);

        var web = new Web(_server, "missing") { skipOnError = false };
        Run<Web>(web.Get);
        Assert.StartsWith("404", web.error);
    }

    [Fact]
    public void TextureIsFetchedOnceThenCached()
    {
        var first = Run<Texture2D>(new Web(_server, "flag.png").GetTexture);
        var second = Run<Texture2D>(new Web(_server, "flag.png").GetTexture);

        Assert.Equal(3, first.height);
        Assert.Equal(3, second.height);
        // Two fetches but one request: the second is served from the single PNG saved under
        // dataPath/textures.
        Assert.Equal(1, _textureRequests);
        Assert.Single(Directory.GetFiles(Path.Combine(dataPath, "textures"), "*.png"));
    }

    public override void Dispose()
    {
        _listener.Stop();
        base.Dispose();
    }
}
