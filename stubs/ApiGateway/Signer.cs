// Stand-in for the API-gateway SDK that signs the prescription-circulation requests
// (InvokeHelper.invokeCenterServicePresCir); no package registry here serves it. It signs with
// HMAC-SHA256 over the method, path, query, the signed headers and the body's SHA-256, stamped
// with an X-Date header, and hands back the HttpWebRequest carrying those headers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace DordaVik.APIGATEWAY_SDK
{
    public class HttpRequest
    {
        public string method;
        public Uri url;
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public string body = "";

        public HttpRequest(string method, Uri url)
        {
            this.method = method;
            this.url = url;
        }
    }

    public class Signer
    {
        public string Key = "";
        public string Secret = "";

        public HttpWebRequest Sign(HttpRequest request)
        {
            request.headers["X-Date"] = DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'");
            List<string> names = request.headers.Keys.OrderBy(k => k.ToLowerInvariant(), StringComparer.Ordinal).ToList();
            string signedHeaders = string.Join(";", names.Select(k => k.ToLowerInvariant()));
            string canonical = request.method.ToUpperInvariant() + "\n" + request.url.AbsolutePath + "\n" + request.url.Query.TrimStart('?') + "\n"
                + string.Concat(names.Select(k => k.ToLowerInvariant() + ":" + request.headers[k].Trim() + "\n")) + signedHeaders + "\n"
                + Hex(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(request.body ?? "")));
            string signature = Hex(new HMACSHA256(Encoding.UTF8.GetBytes(Secret)).ComputeHash(Encoding.UTF8.GetBytes(canonical)));

            HttpWebRequest web = (HttpWebRequest)WebRequest.Create(request.url);
            web.Method = request.method;
            foreach (string name in names) web.Headers.Add(name, request.headers[name]);
            web.Headers.Add("Authorization", "HMAC-SHA256 Access=" + Key + ", SignedHeaders=" + signedHeaders + ", Signature=" + signature);
            return web;
        }

        private static string Hex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }
    }
}
