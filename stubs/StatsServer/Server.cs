// Stand-in for the game's stats service: decrypts what the game sends, keeps registers, errors and one high score per device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace StatsServer
{
    public sealed class Server : IDisposable
    {
        // The service's own copy of the key and IV the game encrypts with.
        static readonly byte[] Key = Encoding.ASCII.GetBytes("3DLogoQuizStatsServiceKey2013!#%");
        static readonly byte[] IV = Encoding.ASCII.GetBytes("LogoQuizStatsIV1");

        readonly HttpListener _listener = new();
        readonly List<(string IsStart, XElement User)> _registers = new();
        readonly List<string> _errors = new();
        readonly Dictionary<string, (string Name, int Score)> _scores = new();

        public Server(int port)
        {
            Address = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(Address + "/");
        }

        public string Address { get; }
        public List<(string IsStart, XElement User)> Registers { get { lock (_registers) return _registers.ToList(); } }
        public List<string> Errors { get { lock (_errors) return _errors.ToList(); } }

        public void Start()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = _listener.GetContext(); } catch { return; }
                try { Handle(c.Request, c.Response); }
                catch (Exception e) { Console.WriteLine("bad request " + c.Request.Url + ": " + e.Message); c.Response.StatusCode = 400; }
                c.Response.Close();
            }
        }

        void Handle(HttpListenerRequest req, HttpListenerResponse res)
        {
            var q = HttpUtility.ParseQueryString(req.Url.Query);
            switch (req.Url.AbsolutePath.ToLowerInvariant())
            {
                case "/register/submit":
                    var form = HttpUtility.ParseQueryString(new StreamReader(req.InputStream).ReadToEnd());
                    var user = Decrypt(form["data"]);
                    lock (_registers) _registers.Add((q["isStart"], user));
                    Console.WriteLine($"register isStart={q["isStart"]} device={Get(user, "RowKey")} top={Get(user, "TopScore")}");
                    break;
                case "/highscore/submituniquewithlistreturn":
                    var row = Decrypt(q["data"]);
                    string id = Get(row, "RowKey"), name = Get(row, "Name") ?? "";
                    int score = int.Parse(Get(row, "Score"));
                    Console.WriteLine($"highscore device={id} name={name} score={score}");
                    object list;
                    lock (_scores)
                    {
                        _scores[id] = (name, score);
                        list = _scores.OrderByDescending(s => s.Value.Score).Select(s => new { s.Value.Name, s.Value.Score, ID = s.Key }).ToList();
                    }
                    res.ContentType = "application/json";
                    var json = JsonSerializer.SerializeToUtf8Bytes(list);
                    res.OutputStream.Write(json, 0, json.Length);
                    break;
                case "/error/submit":
                    lock (_errors) _errors.Add(q["Message"]);
                    Console.WriteLine($"error {q["PartitionKey"]}: {q["Message"]}");
                    break;
                default:
                    res.StatusCode = 404;
                    break;
            }
        }

        static XElement Decrypt(string base64)
        {
            var bytes = Convert.FromBase64String(base64);
            using var aes = Aes.Create();
            using var decryptor = aes.CreateDecryptor(Key, IV);
            return XDocument.Parse(Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length))).Root;
        }

        static string Get(XElement x, string name) => x.Elements().FirstOrDefault(e => e.Name.LocalName == name)?.Value;

        public void Dispose() => _listener.Close();
    }
}
