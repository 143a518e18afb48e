// Stand-in for the API-gateway SDK's request signer (issue 10).
using System;
using System.Collections.Generic;
using System.Net;

namespace DordaVik.APIGATEWAY_SDK
{
    public class HttpRequest
    {
        public Dictionary<string, string> headers = new Dictionary<string, string>();
        public string body = "";

        public HttpRequest(string method, Uri url)
        {
            throw new NotImplementedException("issue 10");
        }
    }

    public class Signer
    {
        public string Key = "";
        public string Secret = "";

        public HttpWebRequest Sign(HttpRequest request)
        {
            throw new NotImplementedException("issue 10");
        }
    }
}
