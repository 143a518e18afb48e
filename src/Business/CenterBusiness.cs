/*
 * Builds medical insurance center requests from the shared Global state (operator, current
 * terminal, current patient, hospital), sends them through InvokeHelper and checks each reply with
 * JsonHelper.parseCenterRtnValue. Sign-in checks the reply itself, and every cancel transaction
 * ends in the private invoke. Directory download takes two steps: the reply of DownDirecotry
 * supplies the query number and file name that SaveFile then sends as 9102.
 */
using System;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik.Business
{
    /// <summary>
    /// 医保中心交易
    /// </summary>
    class CenterBusiness
    {
        private InvokeHelper invoker = new InvokeHelper();

        /// <summary>
        /// 签到（9001），成功时 joOut 为中心返回值，失败时含 err_msg
        /// </summary>
        public int signIn(out JObject joOut)
        {
            JObject signIn = new JObject();
            signIn.Add("opter_no", Global.user.ID);
            signIn.Add("mac", Global.curEvt.mac);
            signIn.Add("ip", Global.curEvt.ip);
            JObject input = new JObject();
            input.Add("signIn", signIn);
            // joOut is assigned the center reply before it is checked, so on failure the caller
            // still gets the whole reply, with err_msg added to it.
            joOut = invoker.invokeCenterService("9001", JsonHelper.setCenterInpar("9001", input));
            string errMsg;
            if (JsonHelper.parseCenterRtnValue(joOut, out errMsg) != 0)
            {
                joOut["err_msg"] = errMsg;
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// 目录下载请求，inParam 为已组好的中心报文
        /// </summary>
        public JObject DownDirecotry(string funNO, string inParam)
        {
            return invoker.invokeCenterService(funNO, inParam);
        }

        /// <summary>
        /// 按下载请求返回的文件名下载文件（9102），返回 errorCode、errorMessage、filePath
        /// </summary>
        public JObject SaveFile(JObject joRtn)
        {
            JObject fsDownloadIn = new JObject();
            // Both values are read from the output of the reply passed in, which the summary names
            // as the download request's reply.
            fsDownloadIn.Add("file_qury_no", JsonHelper.getDestValue(joRtn, "output.file_qury_no"));
            fsDownloadIn.Add("filename", JsonHelper.getDestValue(joRtn, "output.filename"));
            fsDownloadIn.Add("fixmedins_code", Global.inf.hospitalNO);
            JObject input = new JObject();
            input.Add("fsDownloadIn", fsDownloadIn);
            return invoker.DownloadCenterFile("9102", JsonHelper.setCenterInpar("9102", input));
        }

        /// <summary>
        /// 撤销登记：2202 门诊挂号撤销，2404 入院办理撤销，2405 出院撤销
        /// </summary>
        public int cancleRegister(string funNO, out string outParam)
        {
            JObject data = new JObject();
            data.Add("mdtrt_id", Global.pat.mdtrtID);
            data.Add("psn_no", Global.pat.psn_no);
            // Only the outpatient registration cancel (2202) sends ipt_otp_no, filled with the HIS
            // visit number; 2404 and 2405 send just mdtrt_id and psn_no.
            if (funNO == "2202") data.Add("ipt_otp_no", Global.pat.adm_Dr.ToString());
            return invokeCancel(funNO, data, out outParam);
        }

        /// <summary>
        /// 撤销费用上传：2205 门诊，2302 住院
        /// </summary>
        public int cancleFeeUpload(string funNO, out string outParam)
        {
            JObject data = new JObject();
            // 门诊按上传时的收费批次号（就诊号）撤销，住院以 0000 撤销全部明细
            data.Add(funNO == "2205" ? "chrg_bchno" : "feedetl_sn", funNO == "2205" ? Global.pat.adm_Dr.ToString() : "0000");
            data.Add("mdtrt_id", Global.pat.mdtrtID);
            data.Add("psn_no", Global.pat.psn_no);
            JObject input = new JObject();
            // The outpatient cancel sends data as a single object and the inpatient cancel as a
            // one-element array; for 2302 the input is
            // {"data":[{"feedetl_sn":"0000","mdtrt_id":...,"psn_no":...}]}.
            input.Add("data", funNO == "2205" ? (JToken)data : new JArray(data));
            return invoke(funNO, input, out outParam);
        }

        /// <summary>
        /// 撤销结算：2208 门诊，2305 住院；成功时返回中心返回值
        /// </summary>
        public int cancleSettlement(string funNO, out string outParam)
        {
            JObject data = new JObject();
            data.Add("setl_id", Global.pat.settlID);
            data.Add("mdtrt_id", Global.pat.mdtrtID);
            data.Add("psn_no", Global.pat.psn_no);
            return invokeCancel(funNO, data, out outParam);
        }

        private int invokeCancel(string funNO, JObject data, out string outParam)
        {
            JObject input = new JObject();
            input.Add("data", data);
            return invoke(funNO, input, out outParam);
        }

        /// <summary>
        /// 成功时 outParam 为中心返回值，失败时为中心的 err_msg 原文
        /// </summary>
        private int invoke(string funNO, JObject input, out string outParam)
        {
            JObject joRtn = invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, input));
            // On failure outParam keeps the error text produced by parseCenterRtnValue; only on
            // success is it replaced by the full reply text.
            if (JsonHelper.parseCenterRtnValue(joRtn, out outParam) != 0) return -1;
            outParam = joRtn.ToString();
            return 0;
        }
    }
}
