using System;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik.Business
{
    /// <summary>
    /// HIS 服务：请求为 {"code":"...","params":[...]}，返回 errorCode、errorMessage、result
    /// </summary>
    class HisIrisServices
    {
        private InvokeHelper invoker = new InvokeHelper();

        /// <summary>
        /// 调用 HIS 服务，成功时 outParam 为整个返回值的 JSON 文本，失败时为错误信息
        /// </summary>
        private int invoke(string code, JObject param, string desc, out string outParam)
        {
            JObject joIn = new JObject();
            joIn.Add("code", code);
            joIn.Add("params", new JArray(param));
            JObject joRtn = invoker.invokeHISService(joIn.ToString(), desc);
            if (JsonHelper.parseIrisRtnValue(joRtn, out outParam) != 0) return -1;
            outParam = joRtn.ToString();
            return 0;
        }

        /// <summary>
        /// 当前就诊的 HIS 患者基本信息：result 含 admID、patName、certNo
        /// </summary>
        public int GetHisPatBaseInfo(out string outParam)
        {
            JObject param = new JObject();
            param.Add("admID", Global.pat.adm_Dr);
            return invoke("GetHisPatBaseInfo", param, "获取HIS患者基本信息", out outParam);
        }

        public int getPatDiagnoses(Patients pat, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int GetInsuPatInfo(string type, Patients pat, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int getHisFee(Patients pat, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int returnRegisterInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int cancleRegister(out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int preSettlement(JObject joSettlement, JObject joSetlinfo, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int sumInsuRtnSettlInfo(JObject setlinfo, out JObject joSum, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int returnOutpatSettlementInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int cancleSettlementInfo(JObject joParam, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int preSettlementInfo(JObject joParam, JObject joSetlinfo, out string outParam)
        {
            throw new NotImplementedException("issue 6");
        }

        public int returnInpatSettlementInfo(JObject joParam, JObject joRtn, out string outParam)
        {
            throw new NotImplementedException("issue 6");
        }
    }
}
