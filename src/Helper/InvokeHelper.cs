/*
 * Sends JSON POST requests to several remote services and returns each reply as a JObject;
 * failures come back as error JObjects instead of exceptions. The Iris path reads two instance
 * fields, serviceURL and authorization, which invokeHISService and invokeInsuService set just
 * before calling it. The center, PDF, download, prescription and mobile-pay paths work the other
 * way: the public entry points write Global.curEvt.URL, and the private senders then read it.
 * Logging runs in finally blocks through Global.writeLog and saveCenterLog. saveCenterLog posts
 * its own record through invokeInsuService, so every center call also makes a second request.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DordaVik.APIGATEWAY_SDK;
using DordaVik.Variables;
using DordaVik.Common;

namespace DordaVik.Helper
{
    /// <summary>
    /// The instance keeps only the Iris target and header. All other paths share Global.curEvt.URL,
    /// so separate instances still overwrite each other's target there.
    /// </summary>
    class InvokeHelper
    {
        /// <summary>
        /// Used only to turn a transaction number into a center URL through getFunNoInsuURL.
        /// </summary>
        ComputerInfo comp = new ComputerInfo();
        /// <summary>
        /// On a fresh instance this is null until invokeHISService or invokeInsuService runs.
        /// WebRequest.Create then throws inside invokeIrisService's try, and the caller gets an
        /// error JObject.
        /// </summary>
        private string serviceURL;
        private string authorization;

        /// <summary>
        /// Posts data as UTF-8 JSON to serviceURL, sends the stored Authorization header, and
        /// parses the whole body as one JSON object. If GetResponse raises a non-success status as
        /// a WebException, or the body is not an object, the caller gets setExceptionJson(-1,
        /// serviceDesc, message) instead of an exception.
        /// </summary>
        public JObject invokeIrisService(string data, string serviceDesc)
        {
            string postData = "";
            string sURL = "";
            JObject jo = new JObject();

            try
            {
                sURL = this.serviceURL;

                //ReEvaludate the Authentication for HTTPS secure connection
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None);
                //Use TLS1.2 Raise security level
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                // Create a request using a URL that can receive a post.   
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sURL);
                // Set the Method property of the request to POST.  
                byte[] byteArray = Encoding.UTF8.GetBytes(data);
                request.Method = "POST";
                // ContentLength is the UTF-8 byte count, not the character count. For example,
                // eight ASCII characters plus two 3-byte characters give 14.
                request.ContentLength = byteArray.Length;
                request.ContentType = "application/json";
                request.Headers.Add("Authorization", this.authorization);
                // Only one redirect is followed. A second one raises a WebException, and the catch
                // turns it into the error JObject.
                request.MaximumAutomaticRedirections = 1;
                request.AllowAutoRedirect = true;
                // Get the request stream.
                Stream dataStream = request.GetRequestStream();
                // Write the data to the request stream. 
                dataStream.Write(byteArray, 0, byteArray.Length);
                // Close the Stream object.  
                dataStream.Close();
                // Get the response.  
                WebResponse response = request.GetResponse();
                // Get the stream containing content returned by the server.  
                Stream ResponseStream = response.GetResponseStream();
                // Open the stream using a StreamReader for easy access.  
                StreamReader reader = new StreamReader(ResponseStream, Encoding.UTF8);
                // Read the content.  
                postData = reader.ReadToEnd();
                // Clean up the streams.  
                reader.Close();
                ResponseStream.Close();
                response.Close();
                // JObject.Parse accepts only an object at the top level. An empty body or a JSON
                // array throws here and ends in the catch.
                jo = JObject.Parse(postData);
                return jo;
            }
            catch (Exception ex)
            {
                jo = JsonHelper.setExceptionJson(-1, serviceDesc, ex.Message);
                postData = Newtonsoft.Json.JsonConvert.SerializeObject(jo);
                return jo;
            }
        }

        /// <summary>
        /// Points the shared fields at the HIS configuration and then delegates. The finally block
        /// logs the description with the URL, the compressed request and the compressed reply, on
        /// success and on failure alike.
        /// </summary>
        public JObject invokeHISService(string data, string serviceDesc)
        {
            JObject jo = new JObject();
            try
            {
                // The ip and url are joined with one slash. For example, ip "A" and url "b/c" give
                // "A/b/c".
                serviceURL = string.Format("{0}/{1}", Global.hisConfig.ip, Global.hisConfig.url);
                authorization = Global.hisConfig.authorization;
                jo = invokeIrisService(data, serviceDesc);
                return jo;
            }
            catch (Exception ex)
            {
                jo = JsonHelper.setExceptionJson(-1, serviceDesc, ex.Message);
                return jo;
            }
            finally
            {
                // This runs after the return value is fixed, so jo here is the reply or the error
                // object that is actually returned.
                Global.writeLog_Iris(string.Format("{0}({1})", serviceDesc, serviceURL), JsonHelper.Compress(data), JsonHelper.Compress(jo));
            }
        }

        /// <summary>
        /// Same flow as invokeHISService, but it uses the insurance configuration. saveCenterLog
        /// also reaches the network through this method.
        /// </summary>
        public JObject invokeInsuService(string data, string serviceDesc)
        {
            string postData = "";
            JObject jo = new JObject();

            try
            {
                serviceURL = string.Format("{0}/{1}", Global.insuConfig.ip, Global.insuConfig.url);
                authorization = Global.insuConfig.authorization;
                jo = invokeIrisService(data, serviceDesc);
                // postData holds the serialized reply so the finally block can log it. The catch
                // replaces it with the serialized error object.
                postData = Newtonsoft.Json.JsonConvert.SerializeObject(jo);
                return jo;
            }
            catch (Exception ex)
            {
                jo = JsonHelper.setExceptionJson(-1, serviceDesc, ex.Message);
                postData = Newtonsoft.Json.JsonConvert.SerializeObject(jo);
                return jo;
            }
            finally
            {
                // Unlike the HIS variant, the reply is logged as the plain JsonConvert
                // serialization rather than through JsonHelper.Compress.
                Global.writeLog_Iris(string.Format("{0}({1})", serviceDesc, serviceURL), JsonHelper.Compress(data), postData);
            }
        }

        /// <summary>
        /// Posts data to Global.curEvt.URL with the apikey header from Global.inf.AK, so callers
        /// must set the URL first. A WebException from GetResponse returns -99 without reading any
        /// error body. Other failures, such as a non-object reply, return infcode -1 with the
        /// message.
        /// </summary>
        private JObject invokeCenterService(string data)
        {
            string postData = "";
            JObject jo = new JObject();

            try
            {
                //发起 http 请求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Global.curEvt.URL);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("apikey", Global.inf.AK);
                request.Accept = "text/html, application/xhtml+xml, */*";
                byte[] posts = Encoding.UTF8.GetBytes(data);
                // The length is counted in UTF-8 bytes, as in invokeIrisService.
                request.ContentLength = posts.Length;
                Stream outstream = request.GetRequestStream();
                outstream.Write(posts, 0, posts.Length);
                outstream.Close();
                //响应的结果
                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException we)
                {
                    resp = we.Response as HttpWebResponse;
                    return JsonHelper.setExceptionJson(-99, "centerServeiceInvok中获得响应流异常", we.Message);
                }
                //响应的文件流
                Stream stream = resp.GetResponseStream();
                StreamReader sr = new StreamReader(stream);
                postData = sr.ReadToEnd();
                sr.Close();

                // Parsing is the last step that can fail.
                jo = JObject.Parse(postData);
                return jo;
            }
            catch (Exception ex)
            {
                //返回值解析
                postData = "调用中心服务异常" + ex.Message;

                // jo is assigned only from the parse result, so it is still empty here. These Add
                // calls therefore cannot hit an existing key.
                jo.Add("infcode", -1);
                jo.Add("err_msg", "invokeCenterService(1):" + ex.Message);
                return jo;
            }
        }

        /// <summary>
        /// Builds "&lt;name&gt;_&lt;setl_id&gt;.pdf" from input.data under Global.curEvt.path\JSD,
        /// posts data to Global.curEvt.URL, and writes the raw reply bytes to that file. On success
        /// it returns infcode 0 with the file path in err_msg.
        /// </summary>
        private JObject invokeCenterServiceSavePDF(string data)
        {
            string postData = "";
            JObject jo = new JObject();
            Stream LocalStream = null;

            try
            {
                JObject jdata = JObject.Parse(data);
                // If input or input.data is missing, the indexer chain throws and the catch
                // returns -1. If only name or setl_id is missing, the cast gives null, which
                // concatenates as empty. For example, a missing name with setl_id 42 gives
                // "_42.pdf".
                string patientName = (string)jdata["input"]["data"]["name"];
                string settlID = (string)jdata["input"]["data"]["setl_id"];
                string fileName = patientName + "_" + settlID + ".pdf";
                string filePath = Global.curEvt.path + "\\JSD\\" + fileName;
                // The path is published before the request is made, so Global.Set.filePath names
                // the file even when the download later fails.
                Global.Set.filePath = filePath;
                // CreateDirectory also creates any missing parent folders.
                if (!Directory.Exists((Global.curEvt.path + "\\JSD")))
                {
                    // 创建文件夹
                    Directory.CreateDirectory(Global.curEvt.path + "\\JSD");
                }

                //创建文件
                if (File.Exists(filePath))
                {
                    // The old file is removed before the request. A request that fails before the
                    // FileStream is opened leaves no file at that path.
                    File.Delete(filePath);
                }

                //发起 http 请求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Global.curEvt.URL);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("apikey", "YOUR_API_KEY");
                request.Accept = "text/html, application/xhtml+xml, */*";
                byte[] posts = Encoding.UTF8.GetBytes(data);
                request.ContentLength = posts.Length;
                Stream outstream = request.GetRequestStream();
                outstream.Write(posts, 0, posts.Length);
                outstream.Close();
                //响应的结果
                HttpWebResponse resp;
                try
                {
                    resp = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException we)
                {
                    //此处处理失败响应
                    resp = we.Response as HttpWebResponse;
                    // This branch also covers HTTP error statuses. No file is created on this
                    // path.
                    return JsonHelper.setExceptionJson(-99, "invokeCenterServiceSavePDF中获得响应流异常", we.Message);
                }
                //响应的文件流
                Stream ServerStream;
                ServerStream = resp.GetResponseStream();
                // FileMode.Create truncates or creates the file, so only this reply's bytes end up
                // in it.
                LocalStream = new FileStream(filePath, FileMode.Create);
                byte[] DataArray;
                DataArray = new byte[1024];
                // Each pass writes only bytesRead bytes, not the buffer length. If a 2500-byte
                // body arrives as two full reads of 1024 and a final 452, the file holds exactly
                // 2500 bytes.
                int bytesRead = ServerStream.Read(DataArray, 0, DataArray.Length);
                while (bytesRead > 0)
                {
                    LocalStream.Write(DataArray, 0, bytesRead);
                    bytesRead = ServerStream.Read(DataArray, 0, DataArray.Length);
                }
                LocalStream.Close();
                ServerStream.Close();

                jo.Add("infcode", 0);
                // On success err_msg carries the saved path, not an error text.
                jo.Add("err_msg", filePath);
                return jo;
            }
            catch (Exception ex)
            {
                postData = "调用中心服务异常" + ex.Message;

                jo.Add("infcode", -1);
                jo.Add("err_msg", "invokeCenterServiceSavePDF(1):" + ex.Message);
                return jo;
            }
            finally
            {
                // This covers exceptions thrown after the file was opened. Closing an already
                // closed FileStream does nothing.
                if (LocalStream != null) LocalStream.Close();
            }
        }

        /// <summary>
        /// Resolves funNO into Global.curEvt.URL, then posts data.ToString() through the private
        /// overload. That string is indented JSON, since that is JObject.ToString's default.
        /// </summary>
        public JObject invokeCenterService(string funNO, JObject data)
        {
            JObject jo = new JObject();
            string rtnJson = "";

            try
            {
                Global.curEvt.URL = comp.getFunNoInsuURL(funNO);
                jo = invokeCenterService(data.ToString());
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            catch (Exception ex)
            {
                // jo can already hold infcode and err_msg if the exception comes after the inner
                // call, for example from Compress. JObject.Add throws on a duplicate key, so these
                // checks keep the catch itself from throwing.
                if (jo["infcode"] == null)
                {
                    jo.Add("infcode", -1);
                }
                if (jo["err_msg"] == null)
                {
                    jo.Add("err_msg", "invokeCenterService(2):" + ex.Message);
                }
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            finally
            {
                // If getFunNoInsuURL threw, the URL logged here is the one left by the previous
                // call.
                Global.writeLog(funNO + "(" + Global.curEvt.URL + ")", JsonHelper.Compress(data),jo.ToString());
                // The same compressed pair is passed as both the plain and the non-plain fields.
                // If rtnJson was never set, it is empty, so saveCenterLog fails to parse it and
                // writes only its own error line.
                saveCenterLog(JsonHelper.Compress(data), rtnJson, JsonHelper.Compress(data), rtnJson);
            }
        }

        public JObject invokeCenterService(string funNO, string data)
        {
            JObject jo = new JObject();
            string rtnJson = "";

            try
            {
                Global.curEvt.URL = comp.getFunNoInsuURL(funNO);
                //发起http请求
                if (funNO == "5601_B" || funNO == "5602_B" || funNO == "5601_A" || funNO == "5602_A")
                {
                    jo = invokeCenterServiceSavePDF(data);
                }
                else
                {
                    jo = invokeCenterService(data);
                }
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            catch (Exception ex)
            {
                if (jo["infcode"] == null)
                {
                    jo.Add("infcode", -1);
                }
                if (jo["err_msg"] == null)
                {
                    jo.Add("err_msg", "invokeCenterService(3):" + ex.Message);
                }
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            finally
            {
                Global.writeLog(funNO + "(" + Global.curEvt.URL + ")", JsonHelper.Compress(data), jo.ToString());
                saveCenterLog(JsonHelper.Compress(data), rtnJson, JsonHelper.Compress(data), rtnJson);
            }
        }

        /// <summary>
        /// Saves the reply body for funNO to
        /// Global.curEvt.path\Download\&lt;input.fsDownloadIn.filename&gt;. It reports through
        /// errorCode and errorMessage keys rather than infcode and err_msg, and it does not call
        /// saveCenterLog.
        /// </summary>
        public JObject DownloadCenterFile(string funNO, string data)
        {
            string postData = string.Empty;
            int errorCode = 0;
            string errorMessage = "";
            FileStream fileStream = null;

            try
            {
                JObject jdata = JObject.Parse(data);
                // A missing input or fsDownloadIn throws here, and the catch returns errorCode
                // -100.
                string fileName = (string)jdata["input"]["fsDownloadIn"]["filename"];
                string filePath = Global.curEvt.path + "\\Download\\" + fileName;
                if (!Directory.Exists((Global.curEvt.path + "\\Download")))
                {
                    // 创建文件夹
                    Directory.CreateDirectory(Global.curEvt.path + "\\Download");
                }

                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }

                // The file was just deleted, so Append starts from an empty file.
                // FileShare.ReadWrite lets other readers open it while it is being written.
                fileStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);

                Global.curEvt.URL = Global.inf.centerURL;
                // The URL from getFunNoInsuURL is the one used for the request and for the log in
                // the finally block.
                Global.curEvt.URL = comp.getFunNoInsuURL(funNO);
                //发起 http 请求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Global.curEvt.URL);
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("apikey", "YOUR_API_KEY");
                request.Accept = "text/html, application/xhtml+xml, */*";
                byte[] posts = Encoding.UTF8.GetBytes(data);
                request.ContentLength = posts.Length;

                Stream outstream;
                // A failure to open the request stream is replaced by a fixed connection-failure
                // message. The outer catch then reports that text instead of the network error.
                try
                {
                    outstream = request.GetRequestStream();
                }
                catch (Exception)
                {
                    outstream = null;
                    errorCode = -100;
                    errorMessage = "连接服务器失败!";
                    throw new Exception(errorMessage);
                }

                outstream.Write(posts, 0, posts.Length);
                outstream.Close();

                //响应的结果
                HttpWebResponse resp = request.GetResponse() as HttpWebResponse;
                //响应的文件流
                Stream serverStream = resp.GetResponseStream();

                byte[] dataArray = new byte[1024];
                int bytesRead = serverStream.Read(dataArray, 0, dataArray.Length);
                // The copy loop works as in invokeCenterServiceSavePDF: it stops when Read returns
                // 0 and writes only the bytes read.
                while (bytesRead > 0)
                {
                    fileStream.Write(dataArray, 0, bytesRead);
                    bytesRead = serverStream.Read(dataArray, 0, dataArray.Length);
                }
                fileStream.Close();
                serverStream.Close();

                // Setting members on a dynamic JObject adds properties, so the result is
                // {errorCode, errorMessage, filePath}. The catch builds the same shape without
                // filePath.
                dynamic joOutpar = new Newtonsoft.Json.Linq.JObject();
                joOutpar.errorCode = errorCode;
                joOutpar.errorMessage = errorMessage;
                joOutpar.filePath = filePath;
                postData = joOutpar.ToString();

                return joOutpar;
            }
            catch (Exception ex)
            {
                errorCode = -100;
                errorMessage = ex.Message;
                dynamic joOutpar = new Newtonsoft.Json.Linq.JObject();
                joOutpar.errorCode = errorCode;
                joOutpar.errorMessage = errorMessage;
                postData = joOutpar.ToString();
                return joOutpar;
            }
            finally
            {
                if (fileStream != null) fileStream.Close();
                // The request is logged as the raw data string, and the result as postData.
                // postData stays empty if the JSON result was never built.
                Global.writeLog("DownloadCenterFile(" + Global.curEvt.URL + ")", data, postData);
            }
        }

        /// <summary>
        /// Parses and copies the four JSON strings into params[0], together with the hospital,
        /// interface, user and psn_no values from Global, under a fixed code. It then posts the
        /// record through invokeInsuService. Any argument that is not a JSON object makes it write
        /// an error line through writeLog_Iris. Nothing is rethrown to the caller.
        /// </summary>
        private void saveCenterLog(string inParam, string outParam, string inParamPlain, string outParamPlain)
        {
            dynamic joOutpar = new Newtonsoft.Json.Linq.JObject();
            string postData = "";

            try
            {
                JObject jo = new JObject(JObject.Parse(inParam));
                JObject jo1 = new JObject(JObject.Parse(outParam));
                JObject jo2 = new JObject(JObject.Parse(inParamPlain));
                JObject jo3 = new JObject(JObject.Parse(outParamPlain));
                Newtonsoft.Json.Linq.JArray jarrayParams = new Newtonsoft.Json.Linq.JArray();
                Newtonsoft.Json.Linq.JObject jo4 = new Newtonsoft.Json.Linq.JObject();
                jo4.Add("inParam", JObject.FromObject(jo));
                jo4.Add("outParam", JObject.FromObject(jo1));
                jo4.Add("inParamPlain", JObject.FromObject(jo2));
                jo4.Add("outParamPlain", JObject.FromObject(jo3));
                jo4.Add("HospitalDr", Global.inf.hospitalDr);
                jo4.Add("InterfaceDr", Global.inf.interfaceDr);
                jo4.Add("updateUserID", Global.user.ID);
                jo4.Add("psn_no", Global.pat.psn_no);
                jarrayParams.Add(jo4);
                joOutpar.code = "09010021";
                joOutpar.Add("params", jarrayParams);
                // invokeInsuService overwrites this instance's serviceURL and authorization. A
                // later direct invokeIrisService call on the same instance therefore targets the
                // insurance configuration.
                postData = invokeInsuService(joOutpar.ToString(), "保存日志到数据库").ToString();
            }
            catch (Exception ex)
            {
                postData = JsonHelper.setExceptionJson(-100, "保存日志异常", ex.Message).ToString();
                Global.writeLog_Iris("保存日志异常:" + postData);
            }
        }

        /// <summary>
        /// Builds an HttpRequest for Global.curEvt.URL with a charset header and the body, hands it
        /// to signer.Sign along with the PresCir keys, and sends through the HttpWebRequest that
        /// Sign returns. An error reply with a response returns -99 with its body. A WebException
        /// without a response returns -99 with the message. Any other failure returns infcode -1.
        /// </summary>
        private JObject invokeCenterServicePresCir(string data)
        {
            string postData = "";
            JObject jo = new JObject();

            try
            {
                //基础信息
                Signer signer = new Signer();
                signer.Key = Global.inf.PresCir.privateKey;
                signer.Secret = Global.inf.PresCir.secretKey;

                HttpRequest request = new HttpRequest("POST", new Uri(Global.curEvt.URL));

                //增加字符集头信息
                request.headers.Add("charset", "UTF-8");
                // The body is set before signing, and the same field is what gets written
                // afterwards, so the bytes sent match what Sign received.
                request.body = data;
                // 签名字段增加
                var httpre = signer.Sign(request);

                httpre.ContentType = "application/json;charset=utf8";
                // After 50 seconds without a reply, a WebException with no response ends in the
                // (b) branch.
                httpre.Timeout = 50 * 1000;
                try
                {
                    //创建httppost实例获取请求内容所需bytes

                    var writer = new System.IO.StreamWriter(httpre.GetRequestStream());
                    writer.Write(request.body);
                    // Flush pushes the buffered text into the request stream before GetResponse is
                    // called.
                    writer.Flush();

                    //发送请求获取返回json

                    var webresponse = (HttpWebResponse)httpre.GetResponse();
                    var streamreader = new System.IO.StreamReader(webresponse.GetResponseStream());
                    var responsedata = streamreader.ReadToEnd();

                    jo = JObject.Parse(responsedata);
                    return jo;
                }
                catch (WebException we)
                {
                    HttpWebResponse errorover = (HttpWebResponse)we.Response;
                    // we.Response is null when no HTTP reply arrived. The cast then yields null,
                    // the is test fails, and only the message is returned.
                    if (errorover is HttpWebResponse)
                    {
                        return JsonHelper.setExceptionJson(-99, "centerServeiceInvok中获得响应流异常(a)", new StreamReader(errorover.GetResponseStream()).ReadToEnd() + "异常内容：" + we.Message);
                    }
                    else
                    {
                        postData = "异常:" + we.Message;
                        return JsonHelper.setExceptionJson(-99, "centerServeiceInvok中获得响应流异常(b)", we.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                //返回值解析
                postData = "调用中心服务异常" + ex.Message;

                jo.Add("infcode", -1);
                jo.Add("err_msg", "invokeCenterService(Exception_Last):" + ex.Message);
                return jo;
            }
        }

        /// <summary>
        /// Maps 7101 to 7109 to fixed paths under Global.inf.PresCir.url and any other code to
        /// Global.inf.centerURL. Only writeLog records the call; saveCenterLog is not used here.
        /// </summary>
        public JObject invokeCenterServicePresCir(string funNO, string data)
        {
            JObject jo = new JObject();
            string rtnJson = "";

            try
            {
                if (funNO == "7101")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/uploadChk";
                }
                else if (funNO == "7102")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxFixmedinsSign";
                }
                else if (funNO == "7103")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxFileUpld";
                }
                else if (funNO == "7104")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxUndo";
                }
                else if (funNO == "7105")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/hospRxDetlQuery";
                }
                else if (funNO == "7106")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxChkInfoQuery";
                }
                else if (funNO == "7107")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxSetlInfoQuery";
                }
                else if (funNO == "7108")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxChkInfoCallback";
                }
                else if (funNO == "7109")
                {
                    Global.curEvt.URL = Global.inf.PresCir.url + "/fixmedins/rxSetlInfoCallback";
                }
                else
                {
                    // invokeMPService overwrites centerURL, so after a mobile-pay call this
                    // fallback points at the last mobile-pay address.
                    Global.curEvt.URL = Global.inf.centerURL;
                }

                jo = invokeCenterServicePresCir(data);
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            catch (Exception ex)
            {
                if (jo["infcode"] == null)
                {
                    jo.Add("infcode", -1);
                }
                if (jo["err_msg"] == null)
                {
                    jo.Add("err_msg", "invokeCenterServicePresCir(3):" + ex.Message);
                }
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            finally
            {
                Global.writeLog(funNO + "(" + Global.curEvt.URL + ")", JsonHelper.Compress(data), jo.ToString());
            }
        }

        #region Newtonsoft.Json.Linq.JObject invokeMPService(string funNO, string data)
        public JObject invokeMPService(string funNO, string data)
        {
            // Parsing happens outside any try. A malformed string therefore throws to the caller,
            // and nothing is logged.
            return invokeMPService(funNO, JObject.Parse(data));
        }
        #endregion

        #region Newtonsoft.Json.Linq.JObject invokeMPService(string funNO, Newtonsoft.Json.Linq.JObject joInput)
        /// <summary>
        ///     移动支付服务接口
        /// </summary>
        /// <param name="funNO">交易编号</param>
        /// <param name="joInput">传入参数</param>
        /// <returns></returns>
        public JObject invokeMPService(string funNO, JObject joInput)
        {
            // jo and rtnJson are declared outside the inner try so that the catch and both finally
            // blocks see the latest reply.
            JObject jo = new JObject();
            string rtnJson = "";

            try
            {
                //解析服务名称
                string serviceName = "";
                // Any funNO other than 6201, 6202, 6203, 6301 and 6401 leaves serviceName empty,
                // so the request goes to the bare mobile-pay base URL.
                switch (funNO)
                {
                    case "6201":
                        serviceName = "/org/local/api/hos/uldFeeInfo";
                        break;
                    case "6202":
                        serviceName = "/org/local/api/hos/pay_order";
                        break;
                    case "6203":
                        serviceName = "/org/local/api/hos/refund_Order";
                        break;
                    case "6301":
                        serviceName = "/org/local/api/hos/query_order_info"; ;
                        break;
                    case "6401":
                        serviceName = "/org/local/api/hos/revoke_order";
                        break;
                }

                //加密专用
                EncryptHelper encryptHelper = new EncryptHelper();

                //替换移动支付地址
                Global.inf.mobilePayURL = Global.inf.MobilePay.url;
                
                //拼装入参
                string data = JsonHelper.setMPCenterInpar(funNO, joInput);

                //替换移动支付地址
                Global.curEvt.URL = Global.inf.mobilePayURL + serviceName;
                // This changes the fallback target of invokeCenterServicePresCir for later calls.
                Global.inf.centerURL = Global.curEvt.URL;

                //联调用--start
                string rtn = "";
                string error = "";
                //发起 http 请求
                if (Global.curEvt.enabledDebug == true)
                {
                    // With debugging on, a dialog can supply the reply. OK returns the dialog's
                    // text parsed, which skips the network call, the signature check and the inner
                    // saveCenterLog; the outer finally still logs. Any other dialog result goes on
                    // to the real call.
                    DordaVik.Forms.CenterResult cr = new DordaVik.Forms.CenterResult();
                    cr.setTradeNo(funNO);
                    if (cr.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        rtnJson = cr.returnData;
                        return JObject.Parse(rtnJson);
                    }
                }
                //联调用--end

                try
                {
                    InvokeRestCenter f = new InvokeRestCenter();
                    // The outcome is judged from rtn alone. An empty or non-JSON rtn throws at
                    // JObject.Parse and ends in the outer catch with infcode -1.
                    int rtnState = f.Business(data, ref rtn, ref error);
                 
                    jo = JObject.Parse(rtn);
                    // The reply is decrypted and verified only when both values are non-empty.
                    // Otherwise the parsed reply is returned unchanged.
                    string encData = JsonHelper.getDestValue(jo, "encData");
                    string signData = JsonHelper.getDestValue(jo, "signData");

                    //验签
                    if (!string.IsNullOrEmpty(encData) && !string.IsNullOrEmpty(signData))
                    {
                        // encData, signData and any existing data are removed, and data is
                        // re-added from the decrypted text. verify is then given the reply with
                        // plain data in place of the two encrypted fields.
                        jo.Remove("encData");
                        jo.Remove("signData");
                        jo.Remove("data");
                        string jsonStr = encryptHelper.decrypt00(encData);
                        // This replaces Json.NET's process-wide default settings, so numbers in
                        // later JsonConvert calls also parse as decimal. For example, 0.1 stays
                        // exactly 0.1 instead of becoming a double.
                        Newtonsoft.Json.JsonConvert.DefaultSettings = () => new Newtonsoft.Json.JsonSerializerSettings
                        {
                            FloatParseHandling = Newtonsoft.Json.FloatParseHandling.Decimal
                        };

                        jo.Add("data", Newtonsoft.Json.Linq.JToken.FromObject(Newtonsoft.Json.JsonConvert.DeserializeObject(jsonStr)));

                        bool bret = encryptHelper.verify(jo, signData);
                        if (bret == true)
                        {
                            // On success the result is the decrypted JSON alone, plus success set
                            // to the string "True". JObject.Parse requires the decrypted text to
                            // be an object.
                            jo = JObject.Parse(jsonStr);

                            jo.Add("success", "True");
                        }
                        else
                        {
                            jo = JsonHelper.setExceptionJson(-1, "移动支付验签", "验签失败，请核查!");
                            Global.writeLog("验签失败，请核查!");
                        }
                    }

                    return jo;
                }
                finally
                {
                    //保存日志
                    saveCenterLog(JsonHelper.Compress(data), jo.ToString(), JsonHelper.Compress(data), jo.ToString());
                }
            }
            catch (Exception ex)
            {
                // The reply may already carry infcode or err_msg. These checks keep JObject.Add
                // from throwing on a duplicate key inside the catch.
                if (jo["infcode"] == null)
                {
                    jo.Add("infcode", -1);
                }
                if (jo["err_msg"] == null)
                {
                    jo.Add("err_msg", "invokeCenterService(3):" + ex.Message);
                }
                rtnJson = JsonHelper.Compress(jo);
                return jo;
            }
            finally
            {
                // This runs on every path, including the debug-dialog return. It logs the caller's
                // joInput rather than the assembled request.
                Global.writeLog(funNO + "(" + Global.curEvt.URL + ")", joInput.ToString(), jo.ToString());
                saveCenterLog(joInput.ToString(), jo.ToString(), joInput.ToString(), jo.ToString());
            }  
        } 
        #endregion
    }
}
