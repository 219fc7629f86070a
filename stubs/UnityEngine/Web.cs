// Stand-in for the Unity engine (UnityEngine): WWW (real HTTP through HttpClient, file:// from disk) and WWWForm. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The request runs on a background task from construction; isDone flips when it has completed.
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_client = new HttpClient();
        readonly CancellationTokenSource m_cts = new CancellationTokenSource();
        volatile bool m_done;
        byte[] m_bytes;
        string m_error;

        public string url { get; }

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var headerCopy = headers is null ? null : new Dictionary<string, string>(headers);
            Interlocked.Increment(ref Engine.s_pendingIo);
            Task.Run(() => Fetch(postData, headerCopy));
        }

        async Task Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    m_bytes = await File.ReadAllBytesAsync(uri.LocalPath, m_cts.Token);
                }
                else
                {
                    using var req = new HttpRequestMessage(postData is null ? HttpMethod.Get : HttpMethod.Post, uri);
                    if (postData is not null) req.Content = new ByteArrayContent(postData);
                    bool hasContentType = false;
                    if (headers is not null)
                        foreach (var h in headers)
                        {
                            if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            {
                                if (req.Content is null || h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                                hasContentType |= h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase);
                            }
                            else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    if (req.Content is not null && !hasContentType)
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    using var resp = await s_client.SendAsync(req, m_cts.Token);
                    m_bytes = await resp.Content.ReadAsByteArrayAsync(m_cts.Token);
                    int code = (int)resp.StatusCode;
                    string reason = resp.ReasonPhrase ?? SpacedName(resp.StatusCode.ToString());
                    if (code >= 400) m_error = code + " " + reason;
                }
            }
            catch (Exception e)
            {
                while (e is AggregateException && e.InnerException is not null) e = e.InnerException;
                // The error text is the message of the .NET exception that failed the read or
                // send, so its wording can differ from the errors Unity reports for failed
                // requests.
                m_error = e.Message;
            }
            finally
            {
                m_done = true;
                Interlocked.Decrement(ref Engine.s_pendingIo);
                Engine.s_ioDone.Set();
            }
        }

        static string SpacedName(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s) { if (char.IsUpper(c) && sb.Length > 0) sb.Append(' '); sb.Append(c); }
            return sb.ToString();
        }

        public bool isDone => m_done;
        public override bool keepWaiting => !m_done;
        public string error => m_done ? m_error : null;
        public byte[] bytes => m_done && m_bytes is not null ? m_bytes : new byte[0];
        public string text => m_done && m_bytes is not null ? Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF') : "";
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }

        // Form-style escaping, as Unity does: spaces become '+'.
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    public class WWWForm
    {
        sealed class Part { public string name, text, fileName, mimeType; public byte[] bytes; }
        readonly List<Part> m_parts = new List<Part>();
        readonly string m_boundary;
        bool m_binary;

        public WWWForm()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            var rng = new System.Random();
            m_boundary = new string(Enumerable.Range(0, 40).Select(_ => chars[rng.Next(chars.Length)]).ToArray());
        }

        public void AddField(string fieldName, string value) => m_parts.Add(new Part { name = fieldName, text = value ?? "" });
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_binary = true;
            m_parts.Add(new Part { name = fieldName, bytes = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_binary ? "multipart/form-data; boundary=" + m_boundary : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                if (!m_binary)
                    return Encoding.UTF8.GetBytes(string.Join("&", m_parts.Select(p => WWW.EscapeURL(p.name) + "=" + WWW.EscapeURL(p.text))));
                var ms = new MemoryStream();
                void Write(string s) { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (var p in m_parts)
                {
                    Write("--" + m_boundary + "\r\n");
                    if (p.bytes is null)
                    {
                        Write("Content-Type: text/plain; charset=\"utf-8\"\r\n");
                        Write("Content-Disposition: form-data; name=\"" + p.name + "\"\r\n\r\n");
                        Write(p.text);
                    }
                    else
                    {
                        Write("Content-Type: " + p.mimeType + "\r\n");
                        Write("Content-Disposition: form-data; name=\"" + p.name + "\"; filename=\"" + p.fileName + "\"\r\n\r\n");
                        ms.Write(p.bytes, 0, p.bytes.Length);
                    }
                    Write("\r\n");
                }
                Write("--" + m_boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
