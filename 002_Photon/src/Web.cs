using System;
using System.Text;
using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class Web {
    const string RESULT = "result";
    const string ERROR = "error";

    /// <summary>
    /// Null until a request completes; each new request resets it first.
    /// </summary>
    WWW _query;

    string _server;
    string _path;

    Dictionary<string, object> _args = new Dictionary<string, object>();

    /// <summary>
    /// Shared by all instances, keyed by the URL with its query string.
    /// </summary>
    static Dictionary<string, Texture2D> _textureCache = new Dictionary<string, Texture2D>();

    /// <summary>
    /// When true, a failed request never calls the completion callback and leaves _query null.
    /// </summary>
    bool _skipOnError = true;

    public Web() { }
    public Web(string server, string path) { this.server = server; this.path = path; }

    public string server { get { return _server; } set { _server = value; } }
    public string path { get { return _path; } set { _path = value; } }

    public bool skipOnError { get { return _skipOnError; } set { _skipOnError = value; } }

    public IDictionary<string, object> args { get { return _args; } }
    public object this[string key] { get { return _args[key]; } set { _args[key] = value; } }

    public Texture2D texture { get { return _query != null ? _query.texture : null; } }
    public string text { get { return _query != null ? _query.text : null; } }
    public bool isDone { get { return _query != null ? _query.isDone : false; } }

    /// <summary>
    /// Parses text on every read; nothing is cached.
    /// </summary>
    public JsonHash hash { get { return _query != null ? JsonHash.FromString(_query.text) : null; } }

    public string error {
        get {
            if (_query == null) return null;

            // A transport error wins. Otherwise an "error" field in the JSON body counts, so a
            // body {"error":"denied"} yields "denied".
            if (!string.IsNullOrEmpty(_query.error)) return _query.error;

            var json = hash;
            if (json != null) return json.GetString(ERROR, null);

            return null;
        }
    }

    public bool hasError {
        get { return !string.IsNullOrEmpty(error); }
    }

    public void Check() {
        if (!string.IsNullOrEmpty(error)) throw new UnityException(error);
    }

    public void Post(Action<Web> completed = null) {
        var uri = new Uri(server + "/" + path);

        var form = new WWWForm();

        foreach(var arg in args) {
            // Byte arrays go as binary fields, ints as int fields and anything else by ToString,
            // so a null value throws here.
            if (arg.Value is byte[]) {
                form.AddBinaryData(arg.Key, (byte[])arg.Value);
            }
            else if (arg.Value is int) form.AddField(arg.Key, (int)arg.Value);
            else form.AddField(arg.Key, arg.Value.ToString());
        }

    	execute(new WWW(uri.AbsoluteUri, form), completed);
    }
    
    public void Post(Action<string> completed) {
        Post(web => { completed(web.text); });
    }
    
    public void Post(Action<JsonHash> completed) {
        Post(web => { completed(web.hash); });
    }

    public void Get(Action<Web> completed = null) {
        var uri = composeUri();
        Debug.Log(uri);

	    execute(new WWW(uri), completed);
    }
    
    public void Get(Action<string> completed) {
        Get(web => { completed(web.text); });
    }
    
    public void Get(Action<JsonHash> completed) {
        Get(web => { completed(web.hash); });
    }

    void execute(WWW www, Action<Web> completed = null) {
        _query = null;
        www.Wait(() => {
            if (www.error != null) {
                Debug.LogError("Error on " + www.url + ": " + www.error);
                
                if (_skipOnError) return;
            }

            _query = www;
            if (completed != null) completed(this);
        });
    }

    string composeUri() {
        var builder = new StringBuilder(server + "/" + path, 255);
        if(_args.Count > 0) {
            var separator = "?";
            foreach (var arg in _args) {
                builder.AppendFormat("{0}{1}={2}", separator, arg.Key, WWW.EscapeURL(Convert.ToString(arg.Value)));
                separator = "&";
            }
        }

        return builder.ToString();
    }

    public void GetTexture(Action<Texture2D> completed) {
        Debug.Log("GetTexture");
        var url = composeUri();
        cacheGet(url, tex => {
            // Unity's bool conversion treats a null or destroyed texture as a miss.
            if(tex) {
                completed(tex);
            } else {
                // On a failed download with skipOnError set, this callback, and so completed,
                // never runs.
                Get(web => {
                    var texture = web.texture;
                    cachePut(url, texture);
                    completed(texture);
                });
            }
        });
    }

    static String getDirectory() {
        return Path.Combine(Application.persistentDataPath, "textures");
    }

    static String getFilePath(string url) {
        var dir = getDirectory();
        Directory.CreateDirectory(dir);
        // Files are named by the URL's hash code plus ".png", inside the textures folder, which is
        // created on demand.
        var pngName = url.GetHashCode().ToString() + ".png";
        return Path.Combine(dir, pngName);
    }

    void cacheGet(string uri, Action<Texture2D> completed) {
        Texture2D tex;
        if(_textureCache.TryGetValue(uri, out tex)) {
            completed(tex);
        } else {
            string path = getFilePath(uri);
            if(File.Exists(path)) {
                string url = "file://" + path;
                var www = new WWW(url);
                www.Wait(() => {
                    completed(www.texture);
                });
            } else {
                completed(null);
            }
        }
    } 

    static void cachePut(string url, Texture2D tex) {
        var path = getFilePath(url);
        _textureCache[url] = tex;
        File.WriteAllBytes(path, tex.EncodeToPNG());
        // Beside each PNG, an ".inf" file records the tick count when it was written.
        File.WriteAllText(path + ".inf", DateTime.Now.Ticks.ToString());
    }
}
