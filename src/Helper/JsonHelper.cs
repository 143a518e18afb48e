/*
 * Builds the request envelopes for the insurance center and the mobile payment center, and reads
 * the return values of the center, the platform and HIS. Every center envelope comes from the
 * private envelope builder, which reads hospital, device, operator and sign-number values from
 * Global, so those must be loaded before a request is built. The mobile payment message is signed
 * and encrypted through EncryptHelper instead. Reading goes through getDestValue, which turns
 * missing and null values into an empty string, so the parsers compare strings instead of checking
 * token types.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordaVik.Variables;

namespace DordaVik.Helper
{
    /// <summary>
    /// JSON 取值、组包与返回值解析
    /// </summary>
    class JsonHelper
    {
        /// <summary>
        /// Static counter behind the last four digits of every msgid; it lasts for the life of the
        /// process.
        /// </summary>
        private static int msgSeq;

        /// <summary>
        /// 按路径取值：不存在或为 null 时返回空串，对象和数组返回其 JSON 文本
        /// </summary>
        public static string getDestValue(JToken jo, string path)
        {
            // SelectToken with a path such as "output.baseinfo.psn_no" returns null for a missing
            // step instead of throwing.
            JToken token = jo == null ? null : jo.SelectToken(path);
            if (token == null || token.Type == JTokenType.Null) return "";
            // Invariant culture keeps output independent of the machine's locale; 12.5 stays
            // "12.5", never "12,5".
            if (token is JValue) return ((JValue)token).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Objects and arrays come back as indented JSON text.
            return token.ToString();
        }

        /// <summary>
        /// 取出一个属性，返回只含该属性的 JSON 对象文本，如 {"data":{...}}
        /// </summary>
        public static string getDestProperty(JObject jo, string name)
        {
            // A missing name still gives a property, with a null value: {"data": null}.
            return new JObject(new JProperty(name, jo[name])).ToString();
        }

        public static JObject setExceptionJson(int errorCode, string where, string message)
        {
            JObject jo = new JObject();
            jo.Add("errorCode", errorCode);
            // With where "request" and message "timeout", the text is "request：timeout", joined by
            // a full-width colon.
            jo.Add("errorMessage", string.IsNullOrEmpty(where) ? message : where + "：" + message);
            return jo;
        }

        public static JObject setIrisReturnValue(int errorCode, string errorMessage, JObject result)
        {
            JObject jo = new JObject();
            jo.Add("errorCode", errorCode);
            jo.Add("errorMessage", errorMessage);
            // A null result becomes an empty object, so readers of result always find an object.
            jo.Add("result", result ?? new JObject());
            return jo;
        }

        /// <summary>
        /// 解析平台和 HIS 的返回值：errorCode 为 0 时返回 0，否则返回 -1 并给出 errorMessage
        /// </summary>
        public static int parseIrisRtnValue(JObject jo, out string errMsg)
        {
            errMsg = "";
            if (jo == null)
            {
                errMsg = "返回值为空";
                return -1;
            }
            // errorCode 0 as a number or as the string "0" both read as "0" here.
            if (getDestValue(jo, "errorCode") == "0") return 0;
            errMsg = getDestValue(jo, "errorMessage");
            // With no errorMessage, the whole compact reply becomes the message, so the caller
            // always gets some text.
            if (errMsg == "") errMsg = jo.ToString(Formatting.None);
            return -1;
        }

        /// <summary>
        /// 解析中心返回值：infcode 为 0 时返回 0，否则返回 -1 并给出中心的 err_msg；
        /// 调用本身失败时（只有 errorCode）给出其 errorMessage
        /// </summary>
        public static int parseCenterRtnValue(JObject jo, out string errMsg)
        {
            errMsg = "";
            if (jo == null)
            {
                errMsg = "中心返回值为空";
                return -1;
            }
            // A reply from setExceptionJson, such as InvokeRestCenter's failure reply, has
            // errorCode but no infcode; this check tells it apart from a center answer.
            if (jo["infcode"] == null && jo["errorCode"] != null)
            {
                errMsg = getDestValue(jo, "errorMessage");
                return -1;
            }
            if (getDestValue(jo, "infcode") == "0") return 0;
            // A nonzero infcode with no err_msg gives -1 with an empty message.
            errMsg = getDestValue(jo, "err_msg");
            return -1;
        }

        public static int parseCenterReturnJson(JObject jo, out string errMsg)
        {
            return parseCenterRtnValue(jo, out errMsg);
        }

        /// <summary>
        /// 中心交易报文
        /// </summary>
        public static string setCenterInpar(string funNO, string input)
        {
            // JObject.Parse throws when input is not a JSON object.
            return setCenterInpar(funNO, JObject.Parse(input));
        }

        public static string setCenterInpar(string funNO, JObject input)
        {
            return envelope(funNO, input, Global.pat.insuplc_admdvs).ToString();
        }

        /// <summary>
        /// 保存到平台与写日志用的报文，内容与发往中心的一致
        /// </summary>
        public static string setCenterInpar_plain(string funNO, string input)
        {
            return setCenterInpar_plain(funNO, JObject.Parse(input));
        }

        public static string setCenterInpar_plain(string funNO, JObject input)
        {
            return envelope(funNO, input, Global.pat.insuplc_admdvs).ToString();
        }

        /// <summary>
        /// 读卡（1101）报文：参保地未知，留空
        /// </summary>
        public static string setCenterInpar_ReadCard(string funNO, JObject input)
        {
            return envelope(funNO, input, "").ToString();
        }

        private static JObject envelope(string funNO, JObject input, string insuplc_admdvs)
        {
            JObject jo = new JObject();
            jo.Add("infno", funNO);
            // msgid is the hospital number, a 14-digit timestamp and a 4-digit sequence. A counter
            // of 10003 gives "0003", so ids repeat only after 10000 messages within one second.
            jo.Add("msgid", Global.inf.hospitalNO + DateTime.Now.ToString("yyyyMMddHHmmss") + (++msgSeq % 10000).ToString("D4"));
            jo.Add("mdtrtarea_admvs", Global.inf.areaCode);
            jo.Add("insuplc_admdvs", insuplc_admdvs);
            jo.Add("recer_sys_code", Global.inf.recivedSystem);
            jo.Add("dev_no", Global.inf.dev_no);
            jo.Add("dev_safe_info", Global.inf.dev_safe_info);
            jo.Add("cainfo", Global.inf.cainfo);
            jo.Add("signtype", Global.inf.signatureType);
            jo.Add("infver", Global.inf.version);
            jo.Add("opter_type", Global.user.type);
            jo.Add("opter", Global.user.ID);
            jo.Add("opter_name", Global.user.name);
            // inf_time and msgid read the clock separately, so across a second boundary they can
            // differ by one second.
            jo.Add("inf_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            jo.Add("fixmedins_code", Global.inf.hospitalNO);
            jo.Add("fixmedins_name", Global.inf.hospitalName);
            // Empty unless something has set Global.curEvt.signno.
            jo.Add("sign_no", Global.curEvt.signno);
            jo.Add("input", input);
            return jo;
        }

        /// <summary>
        /// 移动支付中心报文：appId、timestamp、encData（加密的 input）、signData（对含明文 data 的报文签名），见 EncryptHelper
        /// </summary>
        public static string setMPCenterInpar(string funNO, JObject input)
        {
            EncryptHelper encryptHelper = new EncryptHelper();
            JObject jo = new JObject();
            jo.Add("appId", Global.inf.MobilePay.appid);
            jo.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            jo.Add("data", input);
            // The signature is taken while data still holds the plaintext and before encData
            // exists, so it covers appId, timestamp and data, sorted.
            jo.Add("signData", encryptHelper.sign(jo));
            jo.Add("encData", encryptHelper.encrypt00(input.ToString(Formatting.None)));
            // After this removal the message carries appId, timestamp, signData and encData. The
            // receiver must decrypt encData and put data back to check signData.
            jo.Remove("data");
            return jo.ToString();
        }

        /// <summary>
        /// 压缩 JSON 文本为一行；不是 JSON 时原样返回
        /// </summary>
        public static string Compress(string json)
        {
            try
            {
                // Any JSON value parses, so an array or a bare number is compacted too.
                return JToken.Parse(json).ToString(Formatting.None);
            }
            catch (Exception)
            {
                return json;
            }
        }

        public static string Compress(JObject jo)
        {
            // A null object gives an empty string.
            return jo == null ? "" : jo.ToString(Formatting.None);
        }
    }
}
