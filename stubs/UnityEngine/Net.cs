// Stand-in for the game engine's WWW downloads and asset bundles (UnityEngine 3.x).
// WWW loads file:// paths and http:// URLs. It connects to loopback only: the environment
// variable WWW_HOSTS maps a URL's host to 127.0.0.1:port ("host=127.0.0.1:port,..."); any other
// host fails at once with an error, and nothing is sent. A request is finished when it is made, so
// runs repeat exactly; as in the engine, it reports done from the next frame. With the internet
// not reachable (the host's --offline) http:// fails at once. A stand-in asset bundle is a small
// text manifest, one asset a line ("Type name"; "#" starts a comment line), the first its main
// asset; its assets are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        AssetBundle bundle;
        readonly int frame = Time.frameCount;
        public string url { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone { get { return Time.frameCount > frame; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = url.Substring("file://".Length);
                    if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                    else error = "Couldn't open file " + path;
                    return;
                }
                Uri uri = new Uri(url);
                if (Application.internetReachability == NetworkReachability.NotReachable) { error = "No Internet connection"; return; }
                string target = Loopback(uri);
                if (target == null) { error = "Couldn't resolve host name " + uri.Host + " (only loopback is reachable)"; return; }
                HttpResponseMessage r = client.GetAsync(uri.Scheme + "://" + target + uri.PathAndQuery).GetAwaiter().GetResult();
                if (!r.IsSuccessStatusCode) { error = (int)r.StatusCode + " " + r.ReasonPhrase; return; }
                bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        // host:port on this machine for the URL, or null when it would leave it
        static string Loopback(Uri uri)
        {
            string map = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
            foreach (string entry in map.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = entry.Split('=');
                if (kv.Length == 2 && (kv[0].Trim() == uri.Host || kv[0].Trim() == uri.Authority)
                    && kv[1].Trim().StartsWith("127.0.0.1:")) return kv[1].Trim();
            }
            return uri.IsLoopback ? uri.Authority : null;
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (error != null) return null;
                return bundle ?? (bundle = AssetBundle.FromManifest(text));
            }
        }

        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();
        public Object mainAsset { get { return assets.FirstOrDefault(); } }

        internal static AssetBundle FromManifest(string manifest)
        {
            AssetBundle b = new AssetBundle();
            foreach (string line in manifest.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                int sp = line.IndexOf(' ');
                if (sp < 0) continue;
                b.assets.Add(Placeholder(line.Substring(0, sp), line.Substring(sp + 1).Trim()));
            }
            return b;
        }

        static Object Placeholder(string type, string name)
        {
            switch (type)
            {
                case "GameObject":
                    GameObject g = Engine.CreatePrefab(name);
                    g.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(0.2f, 0.2f, 0.8f));
                    return g;
                case "Material": return new Material { name = name };
                case "Texture2D": return new Texture2D { name = name };
                case "AudioClip": return new AudioClip { name = name };
                default: return new Object { name = name };
            }
        }

        public Object Load(string name) { return assets.FirstOrDefault(a => a.name == name); }
        public bool Contains(string name) { return assets.Any(a => a.name == name); }
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object a in assets) a.destroyed = true;
            assets.Clear();
        }
    }
}
