// Stands in for UnityEngine.WWW, WWWForm, AssetBundle and Caching: real HTTP through System.Net.Http (EngineHost.HostOverride redirects non-loopback hosts).
// A bundle file is a zip archive whose entries are assets named by their asset path ("Assets/ABResources/Text/Localization.txt");
// the first entry is the main asset. Entries with a text extension (or none) load as TextAsset, .prefab through the prefab format
// (Resources.cs), .asset through the asset format (Resources.cs); anything else loads blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
        List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();
        const string Boundary = "----engineStandInBoundary";

        public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        /// <summary>
        /// The encoding argument is ignored and the value is sent as UTF-8, whereas Unity encodes
        /// the value with the given encoding.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
        }

        public Hashtable headers
        {
            get
            {
                Hashtable h = new Hashtable();
                h["Content-Type"] = m_files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + Boundary + "\"";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_files.Count == 0)
                {
                    StringBuilder b = new StringBuilder();
                    foreach (KeyValuePair<string, string> kv in m_fields)
                        b.Append(b.Length > 0 ? "&" : "").Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(kv.Value));
                    return Encoding.UTF8.GetBytes(b.ToString());
                }
                MemoryStream m = new MemoryStream();
                void W(string s) { byte[] x = Encoding.UTF8.GetBytes(s); m.Write(x, 0, x.Length); }
                foreach (KeyValuePair<string, string> kv in m_fields)
                    W("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + kv.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + kv.Value + "\r\n");
                foreach (Tuple<string, byte[], string, string> f in m_files)
                {
                    W("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
                    m.Write(f.Item2, 0, f.Item2.Length);
                    W("\r\n");
                }
                W("--" + Boundary + "--\r\n");
                return m.ToArray();
            }
        }
    }

    public sealed class WWW : IDisposable, IEngineWait
    {
        static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(60), DefaultRequestHeaders = { ConnectionClose = true } }; // no pooled connection outlives a server that went away
        static readonly List<WWW> s_pending = new List<WWW>();
        Task m_task;
        byte[] m_bytes = new byte[0];
        string m_error;
        bool m_done;
        Dictionary<string, string> m_headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, ToDict(form.headers)) { }
        public WWW(string url, byte[] postData) : this(url, postData, (Dictionary<string, string>)null) { }
        public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDict(headers)) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            if (url != null && url.StartsWith("file://"))
            {
                string p = url.Substring(7);
                if (File.Exists(p)) m_bytes = File.ReadAllBytes(p); else m_error = "Couldn't open file " + p;
                m_done = true;
                return;
            }
            lock (s_pending) s_pending.Add(this);
            m_task = Run(Redirect(url), postData, headers);
        }

        // as a hosts file on the device would: every non-loopback http(s) host goes to EngineHost.HostOverride
        static string Redirect(string url)
        {
            if (string.IsNullOrEmpty(EngineHost.HostOverride) || !Uri.TryCreate(url, UriKind.Absolute, out Uri u)) return url;
            if ((u.Scheme != "http" && u.Scheme != "https") || u.IsLoopback) return url;
            return EngineHost.HostOverride.TrimEnd('/') + u.PathAndQuery;
        }

        static Dictionary<string, string> ToDict(Hashtable h)
        {
            if (h == null) return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            foreach (DictionaryEntry e in h) d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
            return d;
        }

        async Task Run(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
                string contentType = "application/x-www-form-urlencoded";
                if (headers != null)
                    foreach (KeyValuePair<string, string> kv in headers)
                        if (kv.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = kv.Value;
                        else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                }
                using (HttpResponseMessage res = await s_http.SendAsync(req).ConfigureAwait(false))
                {
                    m_bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    Dictionary<string, string> h = new Dictionary<string, string>();
                    h["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
                    foreach (var kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    foreach (var kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                    m_headers = h;
                    if (!res.IsSuccessStatusCode) m_error = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { m_error = e.InnerException != null ? e.InnerException.Message : e.Message; }
            m_done = true;
        }

        // the frame loop waits for requests in flight, so a request takes one frame whatever the network does
        internal static void WaitPending()
        {
            WWW[] all;
            lock (s_pending) { all = s_pending.ToArray(); s_pending.Clear(); }
            foreach (WWW w in all) { try { w.m_task.Wait(); } catch (Exception) { } }
        }

        // downloads every time: the stand-in keeps no cache
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        /// <summary>
        /// The crc is ignored, so no checksum mismatch fails the load as it does in Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return m_done; } }
        bool IEngineWait.Done { get { return m_done; } }
        /// <summary>
        /// Jumps from 0 to 1 on completion, while Unity reports fractional progress as the download
        /// runs.
        /// </summary>
        public float progress { get { return m_done ? 1f : 0f; } }
        public string error { get { return m_done ? m_error : null; } }
        public byte[] bytes { get { return m_done ? m_bytes : new byte[0]; } }
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public Dictionary<string, string> responseHeaders { get { return m_headers; } }
        public AssetBundle assetBundle { get { if (m_bundle == null && m_done) m_bundle = AssetBundle.FromBytes(m_bytes, url); return m_bundle; } }
        AssetBundle m_bundle;
        /// <summary>
        /// Always a fresh blank 2x2 texture that ignores the downloaded bytes, unlike Unity, which
        /// decodes a downloaded PNG or JPEG into it.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        /// <summary>
        /// Does nothing here, so a request in flight still runs to its end, while Unity's Dispose
        /// aborts the request and frees it.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class AssetBundle : Object
    {
        List<KeyValuePair<string, byte[]>> m_entries = new List<KeyValuePair<string, byte[]>>();
        Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        internal static AssetBundle FromBytes(byte[] bytes, string name)
        {
            try
            {
                AssetBundle b = new AssetBundle { name = name };
                using (ZipArchive zip = new ZipArchive(new MemoryStream(bytes), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        MemoryStream m = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(m);
                        b.m_entries.Add(new KeyValuePair<string, byte[]>(e.FullName, m.ToArray()));
                    }
                return b;
            }
            catch (InvalidDataException) { return null; }
        }

        /// <summary>
        /// Matches the full entry path case-insensitively, with or without its extension. Unlike
        /// Unity, a bare asset name such as Localization does not match the entry
        /// Assets/ABResources/Text/Localization.txt.
        /// </summary>
        int Find(string name)
        {
            if (name == null) return -1;
            int i = m_entries.FindIndex(e => string.Equals(e.Key, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) i = m_entries.FindIndex(e => string.Equals(Path.ChangeExtension(e.Key, null), name, StringComparison.OrdinalIgnoreCase));
            return i;
        }

        // an empty bundle (art the server lacks) has a blank main object
        public Object mainAsset { get { return m_entries.Count == 0 ? Engine.CreateAssetObject(name) : Load(m_entries[0].Key); } }
        public bool Contains(string name) { return Find(name) >= 0; }
        public Object LoadAsset(string name) { return Load(name); }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            // Unity's LoadAsset returns null for a name the bundle lacks, but here the next step
            // returns a blank object instead.
            int i = Find(name);
            // an asset the bundle lacks is missing art: a blank of the requested type
            if (i < 0) return name == null || type == null || type.IsAbstract ? null : type == typeof(Object) ? Engine.CreateAssetObject(Path.GetFileNameWithoutExtension(name)) : Resources.Blank(type, Path.GetFileNameWithoutExtension(name));
            string path = m_entries[i].Key, ext = Path.GetExtension(path).ToLowerInvariant();
            if (!m_loaded.TryGetValue(path, out Object o))
            {
                byte[] data = m_entries[i].Value;
                string asset = Path.GetFileNameWithoutExtension(path);
                string[] lines = Encoding.UTF8.GetString(data).Split('\n');
                if (ext == "" || Array.IndexOf(Resources.TextExt, ext) >= 0) o = new TextAsset { m_bytes = data, name = asset };
                else if (ext == ".prefab") o = Resources.LoadPrefab(lines, path);
                else if (ext == ".asset") o = Resources.LoadAsset(lines, path);
                else o = type == null || type == typeof(Object) || type.IsAbstract ? null : Resources.Blank(type, asset);
                if (o != null) { o.name = asset; m_loaded[path] = o; }
            }
            if (o is GameObject g && type != null && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return o == null || type == null || type.IsInstanceOfType(o) ? o : null;
        }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_loaded.Values) DestroyImmediate(o, true);
            m_loaded.Clear();
            m_entries.Clear();
        }
    }

    public sealed class Caching
    {
        public static bool ready { get { return true; } }
        public static bool enabled { get; set; } = true;
        public static int expirationDelay { get; set; } = 150 * 24 * 3600;
        public static long maximumAvailableDiskSpace { get; set; } = 4L << 30;
        public static long spaceFree { get { return maximumAvailableDiskSpace; } }
        public static long spaceOccupied { get { return 0; } }
        public static bool CleanCache() { return true; }
        /// <summary>
        /// No bundle is ever cached here, so this is always false, even right after a download of
        /// the same url and version.
        /// </summary>
        public static bool IsVersionCached(string url, int version) { return false; }
    }
}
