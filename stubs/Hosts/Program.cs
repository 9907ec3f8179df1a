// Stand-in for the program's servers: the module server, the licence server (it always refuses), the update server
// and the signed-manifest host, as one HTTP server on 127.0.0.1 that the program reaches through BRILEMEX_HOSTS.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Hosts
{
    /// <summary>Serves its folder: the modules' zips it lays out there at start (modules/NAME/VERSION.zip), the update
    /// file (updates.json), a refusal for every licence activation and deactivation, and 404 for all else (the manifest
    /// too: a signed manifest can't be made here).</summary>
    public sealed class Server : IDisposable
    {
        /// <summary>The update file's first content: the version this build of the program has, so it is up to date.</summary>
        const string UpToDate = "{\"version\": [1, 0, 0], \"link\": \"https://downloads.example\", \"changelog\": \"\"}";

        /// <summary>What the licence server answers to every activation (401; the licence overlay shows it).</summary>
        public const string Refusal = "This licence server stand-in activates no licence.";

        /// <summary>The modules the program installs (ModuleInstaller's definitions not flagged removed), as NAME/VERSION
        /// and their zip entries: "entry=file" packs a file (relative to this program's folder, its Unix mode kept), a
        /// name ending in '/' is a folder, any other name a blank placeholder file (the model files).</summary>
        static readonly (string Module, string[] Entries)[] Modules =
        {
            ("detect0/2", new[] { "Detect0.model" }),
            ("detect2/2", new[] { "Detect2.model" }),
            ("blendface/1", new[] { "Blendface.model" }),
            ("harmony2/1", new[] { "Harmony2/" }),
            ("video/2", new[] { "ffmpeg.exe=/usr/bin/ffmpeg", "ffprobe.exe=/usr/bin/ffprobe" }),
            ("stick-lite/1", new[] { "StickLite.model" }),
            ("python/5-12.8", new[] { "python=Worker/python" }),
            ("python/5-12.6", new[] { "python=Worker/python" }),
            ("geppetto3/1", new[] { "sam_3d_body/" }),
            ("crayon/1", new[] { "Crayon.model" }),
            ("compass2/1", new[] { "Compass2.model" }),
        };

        static readonly Regex ModulePath = new Regex(@"^/modules/([A-Za-z0-9.-]+)/([A-Za-z0-9.-]+)\.zip$");
        static readonly Regex RangeHeader = new Regex(@"^bytes=(\d+)-(\d*)$");

        readonly string folder;
        readonly HttpListener listener = new HttpListener();

        public string Url { get; }

        public Server(string folder, int port)
        {
            this.folder = Path.GetFullPath(folder);
            foreach (var (module, entries) in Modules) WriteZip(Path.Combine(this.folder, "modules", module + ".zip"), entries);
            if (!File.Exists(UpdatesFile)) File.WriteAllText(UpdatesFile, UpToDate);
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Listen);
        }

        string UpdatesFile => Path.Combine(folder, "updates.json");

        static void WriteZip(string path, string[] entries)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
            foreach (var entry in entries)
            {
                var parts = entry.Split('=');
                if (parts.Length == 2)
                    zip.CreateEntryFromFile(Path.Combine(AppContext.BaseDirectory, parts[1]), parts[0]);
                else
                    zip.CreateEntry(entry);
            }
        }

        async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath;
            try
            {
                var module = ModulePath.Match(path);
                var zip = module.Success ? Path.Combine(folder, "modules", module.Groups[1].Value, module.Groups[2].Value + ".zip") : null;
                if (zip != null && File.Exists(zip) && (request.HttpMethod == "HEAD" || request.HttpMethod == "GET"))
                    SendFile(request, response, zip);
                else if (path == "/activations" && request.HttpMethod == "PUT" || path.StartsWith("/activations/") && request.HttpMethod == "DELETE")
                    Send(response, 401, "text/plain", Refusal);
                else if (path == "/" && request.HttpMethod == "GET" && File.Exists(UpdatesFile))
                    Send(response, 200, "application/json", File.ReadAllText(UpdatesFile));
                else
                    Send(response, 404, "text/plain", "Not found.");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            finally
            {
                Console.WriteLine($"{request.HttpMethod} {path} {response.StatusCode}");
                response.Close();
            }
        }

        /// <summary>HEAD gives the length; GET the whole file (200) or the asked range of it (206).</summary>
        static void SendFile(HttpListenerRequest request, HttpListenerResponse response, string path)
        {
            var bytes = File.ReadAllBytes(path);
            long from = 0, to = bytes.Length - 1;
            var range = request.Headers["Range"] is string header ? RangeHeader.Match(header) : Match.Empty;
            if (range.Success)
            {
                from = long.Parse(range.Groups[1].Value);
                if (range.Groups[2].Length > 0) to = Math.Min(to, long.Parse(range.Groups[2].Value));
                if (from > to) { response.StatusCode = 416; return; }
                response.StatusCode = 206;
                response.AddHeader("Content-Range", $"bytes {from}-{to}/{bytes.Length}");
            }
            response.ContentType = "application/zip";
            response.ContentLength64 = to - from + 1;
            if (request.HttpMethod == "GET") response.OutputStream.Write(bytes, (int)from, (int)(to - from + 1));
        }

        static void Send(HttpListenerResponse response, int status, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        public void Dispose() => listener.Close();

        /// <summary>dotnet run --project stubs/Hosts -- FOLDER PORT: serves until stopped (Ctrl+C).</summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[1], out var port))
            {
                Console.Error.WriteLine("usage: Hosts FOLDER PORT");
                return 2;
            }
            using var server = new Server(args[0], port);
            Console.WriteLine($"Serving {Path.GetFullPath(args[0])} at {server.Url}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
