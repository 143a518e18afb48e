/*
 * Wraps a native card-device library through P/Invoke and exposes managed methods that return the
 * native status code and copy the text the library wrote into fixed 1024-character buffers back
 * into out strings. Each public wrapper has the same name as the extern it calls, and the argument
 * types decide which overload the compiler picks. The two-argument constructor stores a URL and
 * user that Init passes to the library and that Init and ReadCardBas include in their log entries;
 * the other methods do not read those fields. A native call that throws becomes a -1 return, or
 * "-1" for NationEcTrans, with the exception text placed in the first out string. Init,
 * ReadCardBas and NationEcTrans hand their inputs and results to Global.writeLog in a finally
 * block, so that happens on success and on failure.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using DordaVik.Variables;
using System.Windows.Forms;

namespace DordaVik.Common
{    
    class CardReader
    {
        const string DllPath = "D:\\CardDLL\\SSCard.dll";
        /// <summary>
        /// All entry points use the ANSI charset and stdcall; a StringBuilder argument is
        /// marshalled as a writable char buffer sized by its capacity, and the int after it passes
        /// that size to the library.
        /// </summary>
        [DllImport("SSCard.dll", EntryPoint = "Init", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int Init(StringBuilder pURL, StringBuilder pUser);
        [DllImport("SSCard.dll", EntryPoint = "ReadCardBas", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadCardBas(StringBuilder pOutBuff, int nOutBuffLen, StringBuilder pSignBuff, int nSignBuffLen);

        [DllImport("SSCard.dll", EntryPoint = "VerifyPIN", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int VerifyPIN(StringBuilder pOutBuff, int nOutBuffLen);

        [DllImport("SSCard.dll", EntryPoint = "ChangePIN", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ChangePIN(StringBuilder pOutBuff, int nOutBuffLen);

        [DllImport("SSCard.dll", EntryPoint = "ReadSFZ", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadSFZ(StringBuilder pOutBuff, int nOutBuffLen, StringBuilder pSignBuff, int nSignBuffLen);

        [DllImport("SSCard.dll", EntryPoint = "GetQRBase", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int GetQRBase(int nTimeout, StringBuilder pOutBuff, int nOutBuffLen, StringBuilder pSignBuff, int nSignBuffLen);

        /// <summary>
        /// Returns a pointer to a native ANSI string instead of an int status; the managed
        /// NationEcTrans below converts it with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("NationECCode.dll", EntryPoint = "NationEcTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr NationEcTrans(StringBuilder strUrl, StringBuilder InData, StringBuilder OutData);

        /// <summary>
        /// Set only by the two-argument constructor; with the parameterless constructor both stay
        /// null.
        /// </summary>
        string URL;
        string User;

        /// <summary>
        /// 构造函数
        /// </summary>
        public CardReader() { }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="URL">服务地址</param>
        /// <param name="User">服务端帐套</param>
        public CardReader(string URL,string User) {
            this.URL = URL;
            this.User = User;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns>是否连接成功</returns>
        public int Init()
        {
            // ret starts at -1 so that a failure before the native call returns, such as the
            // library or entry point not loading, still gives -1 to the caller and to the log.
            string errinfo = "";
            int ret = -1;
            try
            {                
                // A StringBuilder made from a null string is empty, so an instance built with the
                // parameterless constructor passes empty strings here rather than throwing.
                StringBuilder iURL = new StringBuilder(URL);
                StringBuilder iUser = new StringBuilder(User);
                // Binds to the extern Init(StringBuilder, StringBuilder), not to this
                // parameterless method, because of the argument types.
                ret = Init(iURL, iUser);                
                return ret;
            }
            catch (Exception ex)
            {
                errinfo = ex.Message;
                return ret;
            }
            finally
            {
                // Runs after either return with ret and errinfo already set, so the logged result
                // reads, for example, "0:" after a normal call or "-1:" followed by the exception
                // message.
                Global.writeLog("初始化", URL + ":" + User, ret.ToString() + ":" + errinfo);
            }
        }

        /// <summary>
        /// 读卡
        /// </summary>
        /// <param name="basInfo">基本信息</param>
        /// <param name="regInfo">登记信息</param>
        /// <returns>读卡结果</returns>
        public int ReadCardBas(out string basInfo, out string regInfo)
        {
            // Out strings are assigned first because C# requires every out parameter to be set on
            // all paths, including the catch.
            basInfo = "";
            regInfo = "";
            int ret = -1;
            try
            {
                // Capacity and the length argument are both 1024; the two must be changed together
                // so the size passed to the library matches the real buffer.
                StringBuilder iBasInfo = new StringBuilder(1024);//返回参数数据信息
                StringBuilder iRegInfo = new StringBuilder(1024);//参数签名信息
                ret = ReadCardBas(iBasInfo, 1024, iRegInfo, 1024);
                basInfo = iBasInfo.ToString();
                regInfo = iRegInfo.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                // On an exception the message goes into basInfo, so a caller cannot tell card data
                // from error text by the string alone and must check ret.
                basInfo = "ReadCardBas异常:" + ex.Message;
                return ret;
            }
            finally
            {
                // Logs regInfo and basInfo whether the call returned or threw; after an exception
                // regInfo is empty and basInfo holds the error text.
                Global.writeLog("读社保卡(" + URL + ")", regInfo, basInfo);
            }
        }

        /// <summary>
        /// 验证卡密码
        /// </summary>
        /// <param name="outBuff">返回参数</param>
        /// <returns></returns>
        public int VerifyPIN(out string outBuff) {
            // Unlike Init and ReadCardBas, this wrapper and the three after it have no finally
            // block and pass nothing to Global.writeLog.
            outBuff = "";
            int ret = -1;
            try
            {
                StringBuilder iOutBuff = new StringBuilder(1024);//返回参数数据信息
                ret = VerifyPIN(iOutBuff, 1024);
                outBuff = iOutBuff.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                // ret is still -1 here whenever the exception came from the native call, because
                // it is assigned only after that call returns.
                outBuff = "VerifyPIN:" + ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 修改卡密码
        /// </summary>
        /// <param name="outBuff">返回参数</param>
        /// <returns></returns>
        public int ChangePIN(out string outBuff)
        {
            outBuff = "";
            int ret = -1;
            try
            {
                StringBuilder iOutBuff = new StringBuilder(1024);//返回参数数据信息
                // Same pattern as VerifyPIN: one 1024-character output buffer and no second
                // buffer.
                ret = ChangePIN(iOutBuff, 1024);
                outBuff = iOutBuff.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                outBuff = "ChangePIN:" + ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 读身份证
        /// </summary>
        /// <param name="OutBuff">身份证信息</param>
        /// <param name="SignBuff">验签信息</param>
        /// <returns>读身份证结果</returns>
        public int ReadSFZ(out string OutBuff, out string SignBuff)
        {
            OutBuff = "";
            SignBuff = "";
            int ret = -1;
            try
            {
                StringBuilder iOutBuff = new StringBuilder(1024);//身份证信息
                StringBuilder iSignBuff = new StringBuilder(1024);//验签信息
                // Two separate 1024-character buffers, data first and sign data second, each
                // followed by its own length argument.
                ret = ReadSFZ(iOutBuff, 1024, iSignBuff, 1024);
                OutBuff = iOutBuff.ToString();
                SignBuff = iSignBuff.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                OutBuff = "ReadSFZ 异常:" + ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 读二维码
        /// </summary>
        /// <param name="timeout">超时时间</param>
        /// <param name="OutBuff">二维码</param>
        /// <param name="SignBuff">验签信息</param>
        /// <returns>读取二维码结果</returns>
        public int GetQRBase(int timeout, out string OutBuff, out string SignBuff)
        {
            OutBuff = "";
            SignBuff = "";
            int ret = -1;
            try
            {                
                StringBuilder iOutBuff = new StringBuilder(1024);//二维码信息
                StringBuilder iSignBuff = new StringBuilder(1024);//验签信息
                // timeout is passed through unchanged; there is no range check, so zero or
                // negative values reach the library as given.
                ret = GetQRBase(timeout, iOutBuff, 1024, iSignBuff, 1024);
                OutBuff = iOutBuff.ToString();
                SignBuff = iSignBuff.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                OutBuff = "GetQRBase 异常:" + ex.Message;
                return ret;
            }
        }

        /// <summary>
        /// 电子凭证交易
        /// </summary>
        /// <param name="URL">服务地址</param>
        /// <param name="InData">交易地址</param>
        /// <param name="OutData">交易返回结果</param>
        /// <returns></returns>
        public string NationEcTrans(string URL, string InData, out string OutData)
        {            
            // URL here is the parameter and hides the field, so the URL given to the constructor
            // is neither used nor logged by this method.
            OutData = "";
            try
            {
                StringBuilder UR = new StringBuilder(URL);
                StringBuilder Ind = new StringBuilder(InData);
                // Only the output buffer gets an explicit capacity; the two inputs are sized by
                // their own content.
                StringBuilder Outd = new StringBuilder(1024);
                IntPtr p = NationEcTrans(UR, Ind, Outd);
                OutData = Outd.ToString();
                // The result comes back as a native string; PtrToStringAnsi returns null when the
                // pointer is zero.
                return Marshal.PtrToStringAnsi(p);
            }
            catch (Exception ex)
            {
                OutData = "NationEcTrans 异常:" + ex.Message;
                // The failure value is the string "-1", so callers compare the result as text;
                // OutData carries the exception message.
                return "-1";
            }
            finally
            {
                // Logs the parameter URL, the input and OutData on both paths.
                Global.writeLog("电子凭证(" + URL + ")", InData, OutData);
            }
        }        
    }
}
