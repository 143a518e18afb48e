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

        /// <summary>
        /// 调用 HIS 服务，成功时 outParam 为 result 的 JSON 文本
        /// </summary>
        private int query(string code, JObject param, string desc, out string outParam)
        {
            if (invoke(code, param, desc, out outParam) != 0) return -1;
            outParam = JsonHelper.getDestValue(JObject.Parse(outParam), "result");
            return 0;
        }

        /// <summary>
        /// 就诊：admID、mdtrt_id、psn_no
        /// </summary>
        private JObject patParam(Patients pat)
        {
            JObject param = new JObject();
            param.Add("admID", pat.adm_Dr);
            param.Add("mdtrt_id", pat.mdtrtID);
            param.Add("psn_no", pat.psn_no);
            return param;
        }

        /// <summary>
        /// 就诊信息和诊断：mdtrtinfo、diseinfo
        /// </summary>
        public int getPatDiagnoses(Patients pat, out string outParam)
        {
            return query("GetPatDiagnoses", patParam(pat), "获取患者诊断信息", out outParam);
        }

        /// <summary>
        /// HIS 组好的明细审核（3101/3102）入参，type 为触发场景
        /// </summary>
        public int GetInsuPatInfo(string type, Patients pat, out string outParam)
        {
            JObject param = patParam(pat);
            param.Add("type", type);
            param.Add("psn_name", pat.name);
            param.Add("insuplc_admdvs", pat.insuplc_admdvs);
            return query("GetInsuPatInfo", param, "获取明细审核入参", out outParam);
        }

        /// <summary>
        /// HIS 费用明细：feedetail
        /// </summary>
        public int getHisFee(Patients pat, out string outParam)
        {
            return query("GetHisFee", patParam(pat), "获取HIS费用", out outParam);
        }

        /// <summary>
        /// 把医保登记交给 HIS：joInpar 为登记报文，joRtn 为中心返回值
        /// </summary>
        public int returnRegisterInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            JObject param = patParam(Global.pat);
            param.Add("regInfo", joInpar["input"]);
            param.Add("regRtn", joRtn["output"]);
            return invoke("ReturnRegisterInfo", param, "返回登记信息给HIS", out outParam);
        }

        /// <summary>
        /// 撤销 HIS 的医保登记
        /// </summary>
        public int cancleRegister(out string outParam)
        {
            return invoke("CancleRegister", patParam(Global.pat), "取消HIS医保登记", out outParam);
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
