// Replacement for the SelsaRix web API (can't be had): sign-in, BOMs, catalogs, part numbers and uploaded files, all in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SelsaRixApi
{
    /// <summary>
    /// Answers the routes that SelsaRixWebService calls (paths as its Resources name them). A token
    /// comes from "v1/api/token" with a known login and password and is then passed as ?token=.
    /// </summary>
    public class SelsaRixApiServer
    {
        private const int TokenLifetimeSeconds = 3600;
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, string> _users = new Dictionary<string, string>();
        private readonly HashSet<string> _tokens = new HashSet<string>();
        // "bom" and "inventory" documents by id, in the order they were created.
        private readonly Dictionary<string, List<JObject>> _documents = new Dictionary<string, List<JObject>>
        {
            { "bom", new List<JObject>() },
            { "inventory", new List<JObject>() }
        };
        private readonly Dictionary<string, int> _lastPartNumbers = new Dictionary<string, int>();
        private readonly object _lock = new object();
        private int _lastId;

        public SelsaRixApiServer(string url)
        {
            Url = url.EndsWith("/") ? url : url + "/";
            _listener.Prefixes.Add(Url);
        }

        public string Url { get; }

        /// <summary>
        /// Files uploaded to a document, by document id: thumbnails and file references.
        /// </summary>
        public Dictionary<string, List<string>> UploadedFiles { get; } = new Dictionary<string, List<string>>();

        public void AddUser(string login, string password)
        {
            _users[login] = password;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status;
            object body;
            try
            {
                lock (_lock)
                {
                    // Every route runs under _lock, so requests are handled one at a time and
                    // documents, tokens and counters change in a single order.
                    status = Route(context.Request, out body);
                }
            }
            catch (Exception ex)
            {
                status = 500;
                body = new { error = "server_error", message = ex.Message };
            }
            var bytes = Encoding.UTF8.GetBytes(body is string text ? text : JsonConvert.SerializeObject(body));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private int Route(HttpListenerRequest request, out object body)
        {
            var path = request.Url.AbsolutePath.Trim('/');
            var method = request.HttpMethod;
            var content = ReadBody(request);
            if (path == "v1/api/token" && method == "POST")
                return SignIn(content, out body);

            if (!_tokens.Contains(request.QueryString["token"] ?? string.Empty))
            {
                body = new { error = "unauthorized", message = "The access token is missing or has expired" };
                return 401;
            }

            Match m;
            if ((m = Regex.Match(path, @"^v1/api/(bom|inventory)$")).Success && method == "POST")
                return Import(m.Groups[1].Value, content, out body);
            if ((m = Regex.Match(path, @"^v1/api/(bom|inventory)/list$")).Success)
                return Ok(_documents[m.Groups[1].Value].Select(GraphNode).ToList(), out body);
            if (path == "v1/api/bom/find/byparams" && method == "POST")
            {
                var search = JObject.Parse(content);
                return Ok(_documents["bom"].Where(d => search.Properties().All(p => (string)d[p.Name] == (string)p.Value)).ToList(), out body);
            }
            if (path == "v1/api/inventory/find/bypartnumber")
            {
                var partNumber = request.QueryString["partNumber"];
                return Ok(_documents["inventory"].Where(d => HoldsPartNumber(d, partNumber)).Select(GraphNode).ToList(), out body);
            }
            if ((m = Regex.Match(path, @"^v1/api/(bom|inventory)/source/([^/]+)$")).Success)
            {
                var product = Uri.UnescapeDataString(m.Groups[2].Value);
                var sourceId = request.QueryString["sourceId"];
                var bomType = request.QueryString["generationParams.bomType"];
                return Ok(_documents[m.Groups[1].Value].Where(d => (string)d["sourceProduct"] == product && (string)d["sourceId"] == sourceId
                    && (bomType == null || (string)d["generationParams"]?["bomType"] == bomType)).ToList(), out body);
            }
            if ((m = Regex.Match(path, @"^v1/api/inventory/([^/]+)/nextpartnumber$")).Success)
                return NextPartNumber(m.Groups[1].Value, out body);
            if ((m = Regex.Match(path, @"^v1/api/bom/([^/]+)/inventory/([^/]+)$")).Success && method == "PUT")
            {
                var bom = Find("bom", m.Groups[1].Value);
                if (bom == null || Find("inventory", m.Groups[2].Value) == null)
                    return NotFound(out body);
                bom["inventoryId"] = m.Groups[2].Value;
                return Ok(bom, out body);
            }
            if ((m = Regex.Match(path, @"^v1/api/(bom|inventory)/([^/]+)/image$")).Success && method == "POST")
                return Upload(m.Groups[2].Value, FileNames(content), out body);
            if ((m = Regex.Match(path, @"^v1/api/(document|inventory)/([^/]+)/filerefs$")).Success && method == "POST")
                return Upload(m.Groups[2].Value, new[] { content }, out body);
            if ((m = Regex.Match(path, @"^v1/api/(bom|inventory)/([^/]+)$")).Success)
            {
                var document = Find(m.Groups[1].Value, m.Groups[2].Value);
                if (document == null)
                    return NotFound(out body);
                // Only DELETE changes a document on this path, and any other method returns it
                // unchanged.
                if (method == "DELETE")
                    _documents[m.Groups[1].Value].Remove(document);
                return Ok(document, out body);
            }
            // Templates always come back as an empty array.
            if (path == "v1/api/template")
                return Ok(new JArray(), out body);

            return NotFound(out body);
        }

        private int SignIn(string content, out object body)
        {
            // Only the username and password fields are read, and grant_type, which an OAuth 2
            // password grant sends, is not checked; a field given twice makes ToDictionary throw,
            // which Answer turns into a 500.
            var form = content.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
            form.TryGetValue("username", out var login);
            form.TryGetValue("password", out var password);
            if (login == null || !_users.TryGetValue(login, out var known) || known != password)
            {
                body = new { error = "invalid_grant", message = "The user credentials are invalid" };
                return 400;
            }
            var token = Guid.NewGuid().ToString("N");
            _tokens.Add(token);
            // expires_in announces an hour, but no token is ever removed from _tokens, so here a
            // token stays valid while the server runs.
            body = new { access_token = token, token_type = "bearer", expires_in = TokenLifetimeSeconds };
            return 200;
        }

        /// <summary>
        /// Imports the posted document, or each one the serializer lists under "bomdocument" or
        /// "inventorydocument".
        /// </summary>
        private int Import(string kind, string content, out object body)
        {
            var posted = JObject.Parse(content);
            var listed = posted[kind == "bom" ? "bomdocument" : "inventorydocument"] as JArray;
            return Ok((listed?.Cast<JObject>() ?? new[] { posted }).Select(d => ImportOne(kind, d)).ToList(), out body);
        }

        /// <summary>
        /// Creates the document, or replaces the one with the same source id, product and part
        /// number, counting the update in documentUpdatedVersion. A mergeDocumentId naming a
        /// document adds the items it lacks to that one instead.
        /// </summary>
        private JObject ImportOne(string kind, JObject document)
        {
            var merged = Find(kind, (string)document["mergeDocumentId"]);
            if (merged != null)
            {
                var items = merged["items"] as JArray ?? (JArray)(merged["items"] = new JArray());
                foreach (var item in document["items"] ?? new JArray())
                {
                    if (items.All(i => (string)i["name"] != (string)item["name"]))
                        items.Add(item);
                }
                merged["documentUpdatedVersion"] = (long)merged["documentUpdatedVersion"] + 1;
                return merged;
            }
            var documents = _documents[kind];
            var existing = documents.FirstOrDefault(d => (string)d["sourceId"] == (string)document["sourceId"]
                && (string)d["sourceProduct"] == (string)document["sourceProduct"]
                && (string)d["bomPartNumber"] == (string)document["bomPartNumber"]);
            if (existing != null)
            {
                document["id"] = existing["id"];
                document["documentUpdatedVersion"] = (long)existing["documentUpdatedVersion"] + 1;
                // The replacement keeps only the id and version of the old document, so fields set
                // on it later, such as inventoryId from the link route, are lost unless posted
                // again.
                documents[documents.IndexOf(existing)] = document;
            }
            else
            {
                // One counter serves both kinds, so a BOM and a catalog never share an id, and
                // Upload can look an id up in either list.
                document["id"] = (++_lastId).ToString();
                document["documentUpdatedVersion"] = 0L;
                documents.Add(document);
            }
            if (document["generationParams"] == null)
                document["generationParams"] = new JObject { ["bomType"] = kind == "inventory" ? "CATALOG" : "BOM" };
            return document;
        }

        /// <summary>
        /// Each catalog counts its own part numbers: "{catalog name}-00001", then "-00002", ...
        /// </summary>
        private int NextPartNumber(string catalogId, out object body)
        {
            var catalog = Find("inventory", catalogId);
            if (catalog == null)
                return NotFound(out body);
            _lastPartNumbers.TryGetValue(catalogId, out var last);
            _lastPartNumbers[catalogId] = ++last;
            // For a catalog named "Parts" the first call gives "Parts-00001"; D5 only pads, so the
            // 100000th call gives "Parts-100000".
            return Ok(new { partNumber = $"{(string)catalog["name"]}-{last:D5}" }, out body);
        }

        private int Upload(string documentId, IEnumerable<string> files, out object body)
        {
            if (Find("bom", documentId) == null && Find("inventory", documentId) == null)
                return NotFound(out body);
            if (!UploadedFiles.TryGetValue(documentId, out var list))
                UploadedFiles[documentId] = list = new List<string>();
            list.AddRange(files);
            return Ok(new { count = list.Count }, out body);
        }

        private JObject Find(string kind, string id)
        {
            return _documents[kind].FirstOrDefault(d => (string)d["id"] == id);
        }

        private static bool HoldsPartNumber(JObject catalog, string partNumber)
        {
            return catalog.Descendants().OfType<JProperty>()
                .Any(p => p.Name.IndexOf("partNumber", StringComparison.OrdinalIgnoreCase) >= 0 && (string)p.Value == partNumber);
        }

        // The API lists documents as graph nodes; 7 is full access.
        private static object GraphNode(JObject document)
        {
            return new { id = (string)document["id"], itemsId = (string)document["id"], name = (string)document["name"], permission = 7 };
        }

        // The file names of a multipart body.
        private static IEnumerable<string> FileNames(string content)
        {
            // Only the file names of an image upload are kept, not the file contents.
            return Regex.Matches(content, "filename=\"?([^\";\\r\\n]+)").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        private static int Ok(object value, out object body)
        {
            body = value;
            return 200;
        }

        private static int NotFound(out object body)
        {
            body = new { error = "not_found", message = "No such document" };
            return 404;
        }
    }
}
