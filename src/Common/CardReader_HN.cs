/*
 * Wraps a native card-driver library and the NationEcTrans entry point through P/Invoke, turning
 * each native call into a managed method that returns the native status and copies a
 * 1024-character output buffer into an out string. Input strings are wrapped in StringBuilders
 * sized to their own content, and unlike CardReader no buffer length is passed to the library.
 * Every public method hands its inputs and output to Global.writeLog in a finally block, so this
 * happens whether the call returned or threw. The class holds no state, so the two HSM step
 * methods are independent calls and anything Step2 needs must come from the caller.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DordaVik.Variables;

namespace DordaVik.Common
{
    class CardReader_HN
    {
        [DllImport("NationECCode.dll", EntryPoint = "NationEcTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr NationEcTrans(StringBuilder strUrl, StringBuilder InData, StringBuilder OutData);

        /// <summary>
        /// The managed names drop the leading i of the exported names; EntryPoint keeps the
        /// exported name so the binding still resolves.
        /// </summary>
        [DllImport("SSCardDriver.dll", EntryPoint = "iReadCardBas", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadCardBas(int iType, StringBuilder pDevInfo, StringBuilder pOutInfo);

        [DllImport("SSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step1", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadCardBas_HSM_Step1(int iType, StringBuilder pDevInfo, StringBuilder pOutInfo);

        [DllImport("SSCardDriver.dll", EntryPoint = "iReadCardBas_HSM_Step2", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadCardBas_HSM_Step2(StringBuilder pKey, StringBuilder pOutInfo);

        [DllImport("SSCardDriver.dll", EntryPoint = "iVerifyPIN", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int VerifyPIN(int iType, StringBuilder pOutInfo);
       
        public int ReadCardBas(int iType, string sDevInfo, out string sOutInfo)
        {
            sOutInfo = "";
            int ret = -1;
            try
            {
                // sDevInfo is passed as a buffer exactly as long as its text, and the library
                // receives no separate size for it or for sRetstr.
                StringBuilder sBuffer = new StringBuilder(sDevInfo);
                StringBuilder sRetstr = new StringBuilder(1024);
                ret = ReadCardBas( iType,  sBuffer, sRetstr);
                sOutInfo = sRetstr.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                // ret stays -1 when the exception came from the native call itself, for example
                // when the DLL fails to load.
                sOutInfo = "ReadCardBas异常:" + ex.Message;
                return ret;
            }
            finally {
                Global.writeLog("调用社保卡ReadCardBas函数：", sDevInfo, sOutInfo);
            }
        }
        public int VerifyPIN(int iType, out string sOutInfo)
        {
            sOutInfo = "";
            int ret = -1;
            try
            {
                StringBuilder sRetstr = new StringBuilder(1024);
                ret = VerifyPIN(iType, sRetstr);
                sOutInfo = sRetstr.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sOutInfo = "iVerifyPIN异常:" + ex.Message;
                return ret;
            }
            finally
            {
                // iType is logged as decimal text because this method has no string input.
                Global.writeLog("调用社保卡iVerifyPIN函数：", iType.ToString(), sOutInfo);
            }
        }
        public int ReadCardBas_HSM_Step1(int iType, string sDevInfo, out string sOutInfo)
        {
            sOutInfo = "";
            int ret = -1;
            try
            {
                StringBuilder sBuffer = new StringBuilder(sDevInfo);
                StringBuilder sRetstr = new StringBuilder(1024);
                ret = ReadCardBas_HSM_Step1(iType, sBuffer, sRetstr);
                sOutInfo = sRetstr.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sOutInfo = "ReadCardBas_HSM_Step1异常:" + ex.Message;
                return ret;
            }
            finally
            {
                // The two inputs are joined with | in the log; for example, type 3 with device
                // text abc is logged as 3|abc.
                Global.writeLog("调用社保卡ReadCardBas_HSM_Step1函数：", iType.ToString() + "|" + sDevInfo, sOutInfo);
            }
        }
        public int ReadCardBas_HSM_Step2(string pKey, out string sOutInfo)
        {
            sOutInfo = "";
            int ret = -1;
            try
            {
                StringBuilder spKey = new StringBuilder(pKey);
                StringBuilder sRetstr = new StringBuilder(1024);                
                // pKey goes to the library as a buffer the length of its text, while the output
                // buffer gets 1024 characters.
                ret = ReadCardBas_HSM_Step2(spKey, sRetstr);
                sOutInfo = sRetstr.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sOutInfo = "ReadCardBas_HSM_Step2异常:" + ex.Message;
                return ret;
            }
            finally
            {
                Global.writeLog("调用社保卡ReadCardBas_HSM_Step2函数：", pKey, sOutInfo);
            }
        }
        public string NationEcTrans(string URL, string InData, out string OutData)
        {
         
            // Follows the same steps as CardReader.NationEcTrans, except that the catch returns an
            // empty string instead of "-1".
            OutData = "";
            try
            {
                StringBuilder UR = new StringBuilder(URL);
                StringBuilder Ind = new StringBuilder(InData);
                StringBuilder Outd = new StringBuilder(1024);
                IntPtr p = NationEcTrans(UR, Ind, Outd);
                OutData = Outd.ToString();
                // Null when the library returns a zero pointer, so callers can get null, an empty
                // string or text.
                return Marshal.PtrToStringAnsi(p);
            }
            catch (Exception ex)
            {
                OutData = "NationEcTrans 异常:" + ex.Message;
                return "";
            }
            finally
            {
                Global.writeLog("电子凭证(" + URL + ")", InData, OutData);
            }
        }
    }
}
