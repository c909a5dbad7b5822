// Replaces the BOQ web service: sign-in, token check, material catalogue and project upload, on
// HttpListener with JSON bodies, as the add-in's callers use them.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace BoqServer
{
    public class BoqServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> tokens = new ConcurrentDictionary<string, string>();
        private readonly string dataFolder;

        public BoqServer(string prefix = "http://localhost:8000/")
        {
            var home = Path.GetDirectoryName(new Uri(typeof(BoqServer).Assembly.CodeBase).LocalPath);
            dataFolder = Path.Combine(home, "data");
            ReceivedFolder = Path.Combine(home, "received");
            listener.Prefixes.Add(prefix);
        }

        /// <summary>Where each received project is stored, as &lt;duid&gt;.json.</summary>
        public string ReceivedFolder { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int code;
            JObject reply;
            try
            {
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                (code, reply) = Handle(context.Request.HttpMethod, context.Request.Url.AbsolutePath.Trim('/'),
                    context.Request.Headers["Authorization"], body);
            }
            catch (Exception e)
            {
                (code, reply) = (400, Status(false, e.Message));
            }

            var bytes = Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.StatusCode = code;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private (int, JObject) Handle(string method, string path, string authorization, string body)
        {
            if (method != "POST") return (405, Status(false, "Only POST is served."));
            if (path == "api/auth/login") return Login(JObject.Parse(body));

            var token = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
            if (!(path == "api/check_token" || path == "api/request" || path == "api/receive"))
                return (404, Status(false, "Unknown call: " + path));
            if (string.IsNullOrEmpty(token) || !tokens.ContainsKey(token))
                return (401, Status(false, "Unauthenticated: unknown or missing token."));

            switch (path)
            {
                case "api/check_token":
                    return (200, Status(true, "Token is valid."));
                case "api/request":
                    var catalogue = Status(true, "Materials sent.");
                    foreach (var name in new[] { "materials", "categories", "suppliers" })
                        catalogue[name] = File.ReadAllText(Path.Combine(dataFolder, name + ".json"));
                    return (200, catalogue);
                default:
                    return Receive(JObject.Parse(body));
            }
        }

        private (int, JObject) Login(JObject request)
        {
            var email = (string)request["email"];
            var password = (string)request["password"];
            if (string.IsNullOrEmpty(email)) return (422, Status(false, "The email field is required."));
            if (string.IsNullOrEmpty(password)) return (422, Status(false, "The password field is required."));

            var users = JArray.Parse(File.ReadAllText(Path.Combine(dataFolder, "users.json")));
            if (!users.Any(u => (string)u["email"] == email && (string)u["password"] == password))
                return (401, Status(false, "Wrong e-mail or password."));

            var token = BitConverter.ToString(RandomBytes()).Replace("-", "");
            tokens[token] = email;
            var reply = Status(true, "Logged in.");
            reply["token"] = token;
            return (200, reply);
        }

        /// <summary>Stores the body and counts the rows of each category string that holds any.</summary>
        private (int, JObject) Receive(JObject project)
        {
            int rows = 0, categories = 0;
            foreach (var property in project.Properties().Where(p => p.Name != "duid" && p.Name != "projectName"))
            {
                if (property.Value.Type != JTokenType.String) continue;
                var count = JArray.Parse((string)property.Value).Count;
                rows += count;
                if (count > 0) categories++;
            }

            Directory.CreateDirectory(ReceivedFolder);
            var duid = string.Concat(((string)project["duid"] ?? "project").Split(Path.GetInvalidFileNameChars()));
            File.WriteAllText(Path.Combine(ReceivedFolder, duid + ".json"), project.ToString());
            return (200, Status(true, $"Project '{project["projectName"]}' received: {rows} rows in {categories} categories"));
        }

        private static byte[] RandomBytes()
        {
            var bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            return bytes;
        }

        private static JObject Status(bool status, string message) =>
            new JObject { ["status"] = status, ["message"] = message };
    }
}
