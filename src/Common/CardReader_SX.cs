/*
 * Wraps a native card-reading library and the NationEcTrans entry point through P/Invoke,
 * returning the native status and copying result and error buffers into out strings. Each of the
 * three read methods passes two 1024-character buffers, one for the result and one for error text.
 * When the native call throws, these methods return -1 and put the exception message in the error
 * out string. ReaddCard_JS also reads two area codes from the shared Global.pat object, so that
 * object must be filled before it is called. CertDecode works out its own 0 or -1 from a pointer
 * result and the two buffers, and every public method passes its inputs and result to
 * Global.writeLog in a finally block.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DordaVik.Variables;

namespace DordaVik.Common
{
    class CardReader_SX
    {
        [DllImport("NationECCode.dll", EntryPoint = "NationEcTrans", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr NationEcTrans(StringBuilder strUrl, StringBuilder InData, StringBuilder OutData);

        /// <summary>
        /// Certificate returns a pointer rather than an int; CertDecode checks only whether it is
        /// zero.
        /// </summary>
        [DllImport("readcard.dll", EntryPoint = "Certificate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr Certificate(StringBuilder pname, StringBuilder paae011, StringBuilder porgId, StringBuilder paab034, StringBuilder pRetstr, StringBuilder perrinfo);

        [DllImport("readcard.dll", EntryPoint = "ReadSSECard_s", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadSSECard_s(StringBuilder pRetstr, StringBuilder perrinfo);

        [DllImport("readcard.dll", EntryPoint = "ReadydSSECard", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadydSSECard(StringBuilder pxfmx, StringBuilder paab034, StringBuilder pbaa001, StringBuilder pRetstr, StringBuilder perrinfo);

        [DllImport("readcard.dll", EntryPoint = "readIDcard", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        static extern int ReadIDcard(StringBuilder pidcard, StringBuilder pName, StringBuilder pRetstr, StringBuilder perrinfo);
        
        /// <summary>
        /// Takes no input; both buffers are copied back whatever ret is, so sErrinfo can hold
        /// library text even on a nonzero status.
        /// </summary>
        public int ReadCard(out string sRetstr ,out string sErrinfo)
        {
            sRetstr = "";
            sErrinfo = "";
            int ret = -1;
            try
            {
                StringBuilder pRetstr = new StringBuilder(1024);
                StringBuilder perrinfo = new StringBuilder(1024);
                ret = ReadSSECard_s(pRetstr, perrinfo);
                sRetstr = pRetstr.ToString();
                sErrinfo = perrinfo.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sErrinfo = "调用社保卡ReadSSECard_s函数异常:" + ex.Message;
                return ret;
            }
            finally
            {
                // Only sRetstr is logged, so the error text, including any exception message from
                // the catch, is not part of this log entry.
                Global.writeLog("调用社保卡ReadSSECard_s函数：", "", sRetstr);
            }
        }
        public int ReaddCard_JS(string sXFMX, out string sRetstr, out string sErrinfo)
        {
            sRetstr = "";
            sErrinfo = "";
            int ret = -1;
            try
            {
                StringBuilder pxfmx = new StringBuilder(sXFMX);
                // Both area codes are read from the shared Global.pat at call time, so they
                // reflect whatever values were last stored there.
                StringBuilder paab034 = new StringBuilder(Global.pat.mdtrtarea_admvs);
                StringBuilder pbaa001 = new StringBuilder(Global.pat.insuplc_admdvs);
                StringBuilder pRetstr = new StringBuilder(1024);
                StringBuilder perrinfo = new StringBuilder(1024);
                // Arguments follow the extern's parameter order: sXFMX, then the two area codes,
                // then the result and error buffers.
                ret = ReadydSSECard(pxfmx,paab034,pbaa001, pRetstr, perrinfo);
                sRetstr = pRetstr.ToString();
                sErrinfo = perrinfo.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sErrinfo = "调用社保卡ReadydSSECard函数异常:" + ex.Message;
                return ret;
            }
            finally
            {
                Global.writeLog("调用社保卡ReadydSSECard函数：",sXFMX, sRetstr);
            }
        }
        public int ReadIDcard_JS(string sSFZH, string sXM, out string sRetstr, out string sErrinfo)
        {
            sRetstr = "";
            sErrinfo = "";
            int ret = -1;
            try
            {
                StringBuilder psfzh = new StringBuilder(sSFZH);
                StringBuilder pxm = new StringBuilder(sXM);
                StringBuilder pRetstr = new StringBuilder(1024);
                StringBuilder perrinfo = new StringBuilder(1024);
                // The ID number goes first and the name second, as the extern declares them;
                // swapping them would still compile because both are StringBuilders.
                ret = ReadIDcard(psfzh, pxm, pRetstr, perrinfo);
                sRetstr = pRetstr.ToString();
                sErrinfo = perrinfo.ToString();
                return ret;
            }
            catch (Exception ex)
            {
                sErrinfo = "调用身份证ReadIDCard函数异常:" + ex.Message;
                return ret;
            }
            finally
            {
                // Name and ID number are concatenated with no separator, so the two values run
                // together in the logged input.
                Global.writeLog("调用身份证ReadIDCard函数：", sXM + sSFZH, sRetstr);
            }
        }
        public string NationEcTrans(string URL, string InData, out string OutData)
        {

            // Same steps as the other NationEcTrans wrappers; the catch returns an empty string
            // and puts the message in OutData.
            OutData = "";
            try
            {
                StringBuilder UR = new StringBuilder(URL);
                StringBuilder Ind = new StringBuilder(InData);
                StringBuilder Outd = new StringBuilder(1024);
                IntPtr p =  NationEcTrans(UR, Ind, Outd);
                OutData = Outd.ToString();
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

        /// <summary>
        /// 证书解码
        /// </summary>
        /// <param name="name">用户姓名</param>
        /// <param name="aae011">经办人员</param>
        /// <param name="orgId">用户几位编码</param>
        /// <param name="aab034">服务端行政区划代码</param>
        /// <param name="Retstr">返回信息</param>
        /// <param name="errinfo">错误信息</param>
        /// <returns>交易结果,0是成功</returns>
        public int CertDecode(string name, string aae011, string orgId, string aab034, out string Retstr, out string errinfo)
        {

            Retstr = "";
            errinfo = "";
            try
            {
                StringBuilder pname = new StringBuilder(name);
                StringBuilder paae011 = new StringBuilder(aae011);
                StringBuilder porgId = new StringBuilder(orgId);
                StringBuilder paab034 = new StringBuilder(aab034);
                StringBuilder pRetstr = new StringBuilder(1024);
                StringBuilder perrinfo = new StringBuilder(1024);
                IntPtr p = Certificate(pname, paae011, porgId, paab034, pRetstr, perrinfo);
                 Retstr = pRetstr.ToString();
                 errinfo = perrinfo.ToString();
                // p.ToString() gives the pointer as a decimal number, so "0" means a zero pointer.
                // Success needs all three conditions: for example, a zero pointer with empty
                // errinfo but empty Retstr still returns -1.
                if (p.ToString() == "0" && errinfo == "" && Retstr != "")
                    return 0;
                else
                    return -1;
            }
            catch (Exception ex)
            {
                // Unlike the read methods, the exception text goes into Retstr rather than
                // errinfo, and the result is -1.
                Retstr = "Certificate 异常:" + ex.Message;
                return -1;
            }
            finally
            {
                // Logs the four inputs joined by | and both output strings, whether the call
                // returned or threw.
                Global.writeLog("电子凭证Certificate", name + "|" + aae011 + "|" + orgId + "|" + aab034, "sCardInfo:" + Retstr + "|Error:" + errinfo);
            }
        }
    }
}
