/*
 * Posts one JSON body to Global.curEvt.URL and returns the raw reply in rtn, so that URL must be
 * set before Business is called.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using DordaVik.Variables;

namespace DordaVik.Helper
{
    /// <summary>
    /// 向 Global.curEvt.URL 发送移动支付请求
    /// </summary>
    class InvokeRestCenter
    {
        /// <summary>
        /// POST data（JSON），rtn 为应答文本；失败时返回 -1，error 为原因，rtn 为错误 JSON
        /// </summary>
        public int Business(string data, ref string rtn, ref string error)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Global.curEvt.URL);
                request.Method = "POST";
                request.ContentType = "application/json;charset=utf-8";
                byte[] posts = Encoding.UTF8.GetBytes(data);
                request.ContentLength = posts.Length;
                using (Stream outstream = request.GetRequestStream())
                    outstream.Write(posts, 0, posts.Length);
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                    rtn = reader.ReadToEnd();
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure ends up here: an empty or bad URL, a network error, or a non-success
                // status that GetResponse raises. rtn becomes an errorCode -1 object that
                // parseCenterRtnValue recognizes.
                error = ex.Message;
                rtn = JsonHelper.setExceptionJson(-1, "移动支付请求(" + Global.curEvt.URL + ")", ex.Message).ToString();
                return -1;
            }
        }
    }
}
