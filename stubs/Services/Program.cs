// Stand-in for the four parties DordaVik calls over HTTP: the HIS web service (/his), the
// insurance platform (/insu), the insurance center (/center/{funNO}) and the mobile-payment center
// (/mp/...), on one HttpListener.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DordaVik.Services
{
    class Program
    {
        static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : "18080";
            string dbFile = args.Length > 1 ? args[1] : "services.db";
            Platform platform = new Platform(dbFile);
            His his = new His(platform);
            Center center = new Center(platform);
            MobilePay mobilePay = new MobilePay(platform);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Services on http://127.0.0.1:" + port + "/, database " + dbFile);

            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string path = ctx.Request.Url.AbsolutePath.Trim('/');
                bool isCenter = path.StartsWith("center/");
                bool isMP = path.StartsWith("mp/");
                object answer;
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    JObject req = JObject.Parse(body);
                    if (isCenter)
                        answer = center.Serve(path.Substring("center/".Length), req);
                    else if (isMP)
                        answer = mobilePay.Serve(path.Substring(path.LastIndexOf('/') + 1), req);
                    else if (path == "insu")
                        answer = platform.Serve((string)req["code"], (JObject)req["params"][0]);
                    else if (path == "his")
                        answer = his.Serve((string)req["code"], (JObject)req["params"][0]);
                    else
                        answer = Fail("no service at /" + path);
                }
                catch (Exception ex)
                {
                    answer = isCenter ? CenterFail(ex.Message) : isMP ? MobilePay.Fail(ex.Message) : Fail(ex.Message);
                }
                Console.WriteLine("POST /" + path + (answer is byte[] ? " -> file" : " -> " + ((JObject)answer).ToString(Formatting.None)));
                Write(ctx.Response, answer);
            }
        }

        private static void Write(HttpListenerResponse resp, object answer)
        {
            byte[] bytes = answer as byte[];
            if (bytes != null)
            {
                resp.ContentType = "application/octet-stream";
            }
            else
            {
                resp.ContentType = "application/json; charset=utf-8";
                bytes = Encoding.UTF8.GetBytes(((JObject)answer).ToString(Formatting.None));
            }
            resp.ContentLength64 = bytes.Length;
            resp.OutputStream.Write(bytes, 0, bytes.Length);
            resp.Close();
        }

        /// <summary>Platform and HIS answer.</summary>
        public static JObject Ok(JObject result)
        {
            JObject jo = new JObject();
            jo.Add("errorCode", 0);
            jo.Add("errorMessage", "");
            jo.Add("result", result);
            return jo;
        }

        public static JObject Fail(string message)
        {
            JObject jo = new JObject();
            jo.Add("errorCode", -1);
            jo.Add("errorMessage", message);
            jo.Add("result", new JObject());
            return jo;
        }

        /// <summary>Center answer.</summary>
        public static JObject CenterOk(JObject output)
        {
            JObject jo = new JObject();
            jo.Add("infcode", 0);
            jo.Add("err_msg", "");
            jo.Add("output", output);
            return jo;
        }

        public static JObject CenterFail(string message)
        {
            JObject jo = new JObject();
            jo.Add("infcode", -1);
            jo.Add("err_msg", message);
            jo.Add("output", new JObject());
            return jo;
        }

        /// <summary>A file under data/ beside the program.</summary>
        public static JObject Data(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name), Encoding.UTF8));
        }

        /// <summary>A value as text: "" when missing or null.</summary>
        public static string Str(JToken jo, string path)
        {
            JToken t = jo == null ? null : jo.SelectToken(path);
            return t == null || t.Type == JTokenType.Null ? "" : t.ToString();
        }
    }
}
