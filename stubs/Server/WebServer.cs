// Stand-in for the game's web server (the LINK / STAT / INFO / RECP calls of ServiceAjax, the promo,
// rate and face pages and the promo icons) and for the log collector that ServiceLoggly posts to.
// Plain HttpListener on 127.0.0.1; requests are told apart by the form's "type" field and the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace StandInServer
{
    public class WebServer
    {
        // Report fields that count events since the last accepted report: the server adds them up.
        static readonly string[] SummedCounters =
        {
            "Awake", "Play", "Stage", "Promo", "Share",
            "BnrLoad", "BnrLoadAdMob", "BnrLoadStartApp", "BnrLoadRevMob", "BnrClick",
            "VidShow", "VidError", "VidDone", "VidClick",
            "VidShowUnityAds", "VidShowStartApp", "VidShowVungle",
            "BuyCashTier1", "BuyCashTier2", "BuyCashTier3", "BuyCashTier4", "BuyCashTier5", "BuyCashTier6",
        };
        // Store values the client sends once its first redeem is done; kept and sent back as they are.
        static readonly string[] KeptFields = { "Cash", "OwnedLevel", "OwnedSkin", "OwnedInventory", "OwnedAttribute" };

        readonly object gate = new object();
        readonly Dictionary<string, Dictionary<string, long>> counters = new Dictionary<string, Dictionary<string, long>>();
        readonly Dictionary<string, Dictionary<string, string>> kept = new Dictionary<string, Dictionary<string, string>>();
        readonly List<string> logLines = new List<string>();
        readonly List<string> requests = new List<string>();
        int grantedReceipts;
        HttpListener listener;
        Task loop;

        public static readonly byte[] BlankPng = MakePng(64, 64);

        public string BaseUrl { get; private set; }
        public int Port { get; private set; }
        /// <summary>When true, every STAT/INFO reply carries CMD=STOP (the client then stops reporting).</summary>
        public bool StopReports { get; set; }
        /// <summary>When true, every STAT/INFO reply is STS=ERROR and nothing is summed (the client keeps its counters).</summary>
        public bool RefuseReports { get; set; }

        public void Start(int port)
        {
            if (listener != null) throw new InvalidOperationException("already started");
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { l.Close(); continue; }
                listener = l;
                Port = p;
                BaseUrl = "http://127.0.0.1:" + p;
                break;
            }
            loop = Task.Run(Serve);
        }

        public void Stop()
        {
            var l = listener;
            if (l == null) return;
            listener = null;
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
            try { loop?.Wait(2000); } catch (AggregateException) { }
        }

        /// <summary>The next RECP receipt check answers REPLY=GRANTED instead of DENIED (one per call).</summary>
        public void GrantNextReceipt()
        {
            lock (gate) grantedReceipts++;
        }

        /// <summary>Summed counters of a device (Awake, Play, ... and the latest TimeGameTot / highest TimeGameMax).</summary>
        public IReadOnlyDictionary<string, long> Counters(string deviceId)
        {
            lock (gate)
                return counters.TryGetValue(deviceId ?? "", out var c) ? new Dictionary<string, long>(c) : new Dictionary<string, long>();
        }

        /// <summary>The Cash and Owned* values last sent by a device.</summary>
        public IReadOnlyDictionary<string, string> Kept(string deviceId)
        {
            lock (gate)
                return kept.TryGetValue(deviceId ?? "", out var k) ? new Dictionary<string, string>(k) : new Dictionary<string, string>();
        }

        /// <summary>Log collector entries, one line each: "Level: Message" (plus " | Trace" when there is one).</summary>
        public IReadOnlyList<string> LogLines
        {
            get { lock (gate) return logLines.ToList(); }
        }

        /// <summary>Every request seen, as "METHOD /path TYPE" (TYPE is the form's type field, or "-").</summary>
        public IReadOnlyList<string> Requests
        {
            get { lock (gate) return requests.ToList(); }
        }

        // ------------------------------------------------------------------------------------------

        async Task Serve()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { break; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                var req = ctx.Request;
                var fields = ReadFields(req);
                fields.TryGetValue("type", out var type);
                string path = req.Url.AbsolutePath;
                lock (gate) requests.Add(req.HttpMethod + " " + path + " " + (string.IsNullOrEmpty(type) ? "-" : type));

                if (path.IndexOf("/inputs/", StringComparison.OrdinalIgnoreCase) >= 0)
                    Reply(ctx, "text/plain", Log(fields));
                else if (type == "LINK")
                    Reply(ctx, "text/xml; charset=utf-8", LinkXml());
                else if (type == "STAT" || type == "INFO")
                    Reply(ctx, "text/plain", Report(fields));
                else if (type == "RECP")
                    Reply(ctx, "text/plain", Receipt(fields));
                else if (!string.IsNullOrEmpty(type))
                    Reply(ctx, "text/plain", "STS=ERROR;MSG=unknown type");
                else if (path.EndsWith(".png", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase))
                    Reply(ctx, "image/png", BlankPng);
                else
                    Reply(ctx, "text/html; charset=utf-8",
                        "<html><body><p>Stand-in page for " + WebUtility.HtmlEncode(path) + "</p></body></html>");
            }
            catch (Exception e)
            {
                try { ctx.Response.StatusCode = 500; Reply(ctx, "text/plain", "STS=ERROR;MSG=" + e.GetType().Name); }
                catch (Exception) { }
            }
        }

        string LinkXml()
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "link.xml"))
                .Replace("{BASE}", BaseUrl)
                .Replace("{HOST}", "127.0.0.1:" + Port)
                .Replace("{DATE}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        string Report(Dictionary<string, string> f)
        {
            if (RefuseReports) return "STS=ERROR;MSG=refused";
            string id = Get(f, "DeviceID");
            Dictionary<string, string> store;
            lock (gate)
            {
                if (!counters.TryGetValue(id, out var c)) counters[id] = c = new Dictionary<string, long>();
                foreach (string name in SummedCounters)
                    if (long.TryParse(Get(f, name), out long v) && v > 0)
                        c[name] = (c.TryGetValue(name, out long old) ? old : 0) + v;
                if (long.TryParse(Get(f, "TimeGameTot"), out long tot)) c["TimeGameTot"] = tot;
                if (long.TryParse(Get(f, "TimeGameMax"), out long max))
                    c["TimeGameMax"] = Math.Max(max, c.TryGetValue("TimeGameMax", out long m) ? m : 0);

                if (!kept.TryGetValue(id, out store)) kept[id] = store = new Dictionary<string, string>();
                foreach (string name in KeptFields)
                    if (f.TryGetValue(name, out var v)) store[name] = v;
                store = new Dictionary<string, string>(store);
            }

            // The client splits on ';' then '=', so values must hold neither.
            var sb = new StringBuilder("STS=OK");
            if (StopReports) sb.Append(";CMD=STOP");
            string face = Get(f, "FacebookID");
            if (face.Length > 0) sb.Append(";FACE=").Append(Clean(face));
            if (Get(f, "PushID").Length > 0) sb.Append(";STS_PushID=OK");
            if (Get(f, "GameSocialID").Length > 0) sb.Append(";STS_GameID=OK");
            sb.Append(";Cash=").Append(Clean(Get(store, "Cash")));
            sb.Append(";OwnedLevel=").Append(Clean(Get(store, "OwnedLevel")));
            sb.Append(";OwnedSkin=").Append(Clean(Get(store, "OwnedSkin")));
            sb.Append(";OwnedInventory=").Append(Clean(Get(store, "OwnedInventory")));
            sb.Append(";OwnedAttribute=").Append(Clean(Get(store, "OwnedAttribute")));
            return sb.ToString();
        }

        string Receipt(Dictionary<string, string> f)
        {
            bool granted;
            lock (gate)
            {
                granted = grantedReceipts > 0;
                if (granted) grantedReceipts--;
            }
            return "STS=OK;ProductID=" + Clean(Get(f, "ProductID")) + ";REPLY=" + (granted ? "GRANTED" : "DENIED");
        }

        string Log(Dictionary<string, string> f)
        {
            string line = Get(f, "Level") + ": " + Get(f, "Message");
            string trace = Get(f, "Trace");
            if (trace.Length > 0) line += " | " + trace.Replace("\r", "").Replace("\n", " / ");
            lock (gate) logLines.Add(line);
            Console.WriteLine("log " + line);
            return "ok";
        }

        // ------------------------------------------------------------------------------------------

        static string Get(Dictionary<string, string> d, string key)
        {
            return d.TryGetValue(key, out var v) && v != null ? v : "";
        }

        static string Clean(string v)
        {
            return v.Replace(";", "").Replace("=", "");
        }

        static void Reply(HttpListenerContext ctx, string contentType, string body)
        {
            Reply(ctx, contentType, Encoding.UTF8.GetBytes(body));
        }

        static void Reply(HttpListenerContext ctx, string contentType, byte[] body)
        {
            var res = ctx.Response;
            res.ContentType = contentType;
            res.ContentLength64 = body.Length;
            res.OutputStream.Write(body, 0, body.Length);
            res.Close();
        }

        /// <summary>Query string and body fields (url-encoded or multipart form).</summary>
        static Dictionary<string, string> ReadFields(HttpListenerRequest req)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            ParseUrlEncoded(req.Url.Query.TrimStart('?'), fields);
            if (!req.HasEntityBody) return fields;

            byte[] body;
            using (var ms = new MemoryStream()) { req.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string type = req.ContentType ?? "";
            if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
                ParseMultipart(body, type, fields);
            else
                ParseUrlEncoded(Encoding.UTF8.GetString(body), fields);
            return fields;
        }

        static void ParseUrlEncoded(string text, Dictionary<string, string> into)
        {
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq);
                string v = eq < 0 ? "" : pair.Substring(eq + 1);
                into[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
            }
        }

        static void ParseMultipart(byte[] body, string contentType, Dictionary<string, string> into)
        {
            int b = contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (b < 0) return;
            string boundary = contentType.Substring(b + 9).Split(';')[0].Trim().Trim('"');
            string text = Encoding.UTF8.GetString(body);
            foreach (string part in text.Split("--" + boundary))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0) continue;
                string head = part.Substring(0, split);
                int n = head.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                if (n < 0) continue;
                n += 6;
                string name = head.Substring(n, head.IndexOf('"', n) - n);
                string value = part.Substring(split + 4);
                if (value.EndsWith("\r\n", StringComparison.Ordinal)) value = value.Substring(0, value.Length - 2);
                into[name] = value;
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // ------------------------------------------------------------------------------------------
        // A plain white RGB PNG: signature, IHDR, one zlib-compressed IDAT, IEND.

        static byte[] MakePng(int width, int height)
        {
            var raw = new byte[(width * 3 + 1) * height];
            for (int y = 0; y < height; y++)
            {
                int row = y * (width * 3 + 1);
                raw[row] = 0; // filter: none
                for (int i = 1; i <= width * 3; i++) raw[row + i] = 255;
            }
            byte[] packed;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                packed = ms.ToArray();
            }

            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bits per sample
            header[9] = 2;  // colour type: RGB
            // compression, filter and interlace methods stay 0

            using (var png = new MemoryStream())
            {
                png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                WriteChunk(png, "IHDR", header);
                WriteChunk(png, "IDAT", packed);
                WriteChunk(png, "IEND", new byte[0]);
                return png.ToArray();
            }
        }

        static void WriteChunk(Stream s, string kind, byte[] data)
        {
            var len = new byte[4];
            WriteBigEndian(len, 0, (uint)data.Length);
            s.Write(len, 0, 4);
            byte[] typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(kind, 0, 4, typeAndData, 0);
            Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);
            s.Write(typeAndData, 0, typeAndData.Length);
            var crc = new byte[4];
            WriteBigEndian(crc, 0, Crc32(typeAndData));
            s.Write(crc, 0, 4);
        }

        static void WriteBigEndian(byte[] to, int at, uint v)
        {
            to[at] = (byte)(v >> 24); to[at + 1] = (byte)(v >> 16); to[at + 2] = (byte)(v >> 8); to[at + 3] = (byte)v;
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte x in data)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            return ~crc;
        }
    }
}
