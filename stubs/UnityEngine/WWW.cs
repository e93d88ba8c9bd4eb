// Stand-in for Unity's engine (UnityEngine): WWW and WWWForm over HttpClient.
// Every request goes to the setting GAME_SERVER (base URL) + the path and query of the URL the code built; never to the
// address named in the code. GAME_SERVER unset: error "no network". The request runs synchronously in the
// constructor (10 s timeout), so runs under simulated time are repeatable; isDone comes true no sooner than the next
// frame, as a real answer never arrives within the call that asked for it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public string url { get; private set; }
        readonly int frame = Time.frameCount;
        public bool isDone { get { return Time.frameCount > frame; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            bytes = new byte[0];
            string target = Redirect(url);
            if (target == null)
            {
                // The error text "no network" belongs to this stub; on a real device the WWW error
                // comes from the network layer.
                error = "no network";
                Debug.Log("[WWW] " + url + " -> no network (GAME_SERVER unset)");
            }
            else
            {
                Send(target, postData, headers);
            }
        }

        // GAME_SERVER + the path and query of the URL (null when GAME_SERVER is unset).
        internal static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) return null;
            string rest = url ?? "";
            Uri u;
            if (Uri.TryCreate(rest, UriKind.Absolute, out u) && !string.IsNullOrEmpty(u.Host)) rest = u.PathAndQuery;
            return server.TrimEnd('/') + "/" + rest.TrimStart('/');
        }

        void Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                        if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        else
                            req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                using (var resp = client.Send(req))
                {
                    using (var ms = new MemoryStream())
                    {
                        resp.Content.ReadAsStream().CopyTo(ms);
                        bytes = ms.ToArray();
                    }
                    foreach (var h in resp.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) responseHeaders[h.Key] = string.Join(", ", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e is System.Threading.Tasks.TaskCanceledException ? "timeout" : e.Message;
            }
            Debug.Log("[WWW] " + url + " -> " + target + (error == null ? " ok" : " error: " + error));
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s ?? "");
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
        readonly string boundary = "standin-boundary-" + Guid.NewGuid().ToString("N");

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=" + boundary;
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (files.Count == 0)
                {
                    var sb = new StringBuilder();
                    foreach (var f in fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                var ms = new MemoryStream();
                Action<string> w = s => { var b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); };
                foreach (var f in fields)
                    w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                foreach (var f in files)
                {
                    w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 +
                      "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    ms.Write(f.Item2, 0, f.Item2.Length);
                    w("\r\n");
                }
                w("--" + boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
