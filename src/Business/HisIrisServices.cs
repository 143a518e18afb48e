/*
 * Calls HIS services with requests of the form {"code":...,"params":[param]} and checks each reply
 * with JsonHelper.parseIrisRtnValue. The private invoke hands back the whole reply text, and query
 * narrows it to the result node for the lookups. Parameters start from patParam, the visit
 * identifiers, and the settlement family adds billing identifiers read from Global.pat.
 * sumInsuRtnSettlInfo makes no call and only cross-checks settlement amounts.
 */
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
            // The single parameter object is wrapped in a one-element array, the params shape the
            // summary describes.
            joIn.Add("params", new JArray(param));
            JObject joRtn = invoker.invokeHISService(joIn.ToString(), desc);
            // On failure outParam is the error text from parseIrisRtnValue and is returned
            // unchanged.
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
            // The text set by invoke on success is parsed again so only the result node is
            // returned; the check above means this parse only ever sees a successful reply.
            outParam = JsonHelper.getDestValue(JObject.Parse(outParam), "result");
            return 0;
        }

        /// <summary>
        /// 就诊：admID、mdtrt_id、psn_no
        /// </summary>
        private JObject patParam(Patients pat)
        {
            // Every HIS call in this class except GetHisPatBaseInfo starts from these three
            // fields.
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
            // Only the input part of the registration message and the output part of the center
            // reply are passed on, not the whole envelopes.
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

        /// <summary>
        /// 把结算信息交给 HIS：就诊、recordID、billID、结算号、中心入参（request）和 setlinfo
        /// </summary>
        private int settlement(string code, JObject joRequest, JObject joSetlinfo, string desc, out string outParam)
        {
            // Preview, final settlement and cancel all build this same parameter set and differ
            // only in code, desc and setlinfo; cancleSettlementInfo passes null for setlinfo.
            JObject param = patParam(Global.pat);
            param.Add("recordID", Global.pat.recordID);
            param.Add("billID", Global.pat.billID);
            param.Add("setl_id", Global.pat.settlID);
            param.Add("admType", Global.pat.admType);
            param.Add("request", joRequest);
            param.Add("setlinfo", joSetlinfo);
            return invoke(code, param, desc, out outParam);
        }

        /// <summary>
        /// 门诊预结算（2206）交给 HIS：joSettlement 为预结算入参
        /// </summary>
        public int preSettlement(JObject joSettlement, JObject joSetlinfo, out string outParam)
        {
            // Outpatient and inpatient previews both use the HIS code PreSettlement, so only the
            // description text tells them apart.
            return settlement("PreSettlement", joSettlement, joSetlinfo, "预结算信息交给HIS", out outParam);
        }

        /// <summary>
        /// 结算金额勾稽：基金支付、个人负担和医院负担之和等于医疗费总额，个人负担等于个人账户与现金支付之和；joSum 为各项金额
        /// </summary>
        public int sumInsuRtnSettlInfo(JObject setlinfo, out JObject joSum, out string outParam)
        {
            outParam = "";
            joSum = new JObject();
            try
            {
                // Each amount is cast to decimal so the sums compare exactly; a missing item or a
                // value that can't convert throws, and the catch below turns that into -1 with its
                // message.
                foreach (string name in new[] { "medfee_sumamt", "fund_pay_sumamt", "psn_part_amt", "hosp_part_amt", "acct_pay", "psn_cash_pay" })
                    joSum.Add(name, (decimal)setlinfo[name]);
                decimal total = (decimal)joSum["medfee_sumamt"], part = (decimal)joSum["psn_part_amt"];
                // Both rules must hold. For example, medfee_sumamt 100, fund_pay_sumamt 60,
                // psn_part_amt 35 and hosp_part_amt 5 give 60+35+5 = 100, and acct_pay 20 plus
                // psn_cash_pay 15 give 35. A difference of even 0.01 in either sum fails.
                if ((decimal)joSum["fund_pay_sumamt"] + part + (decimal)joSum["hosp_part_amt"] != total || (decimal)joSum["acct_pay"] + (decimal)joSum["psn_cash_pay"] != part)
                {
                    // The message carries all six amounts as compact JSON so the mismatch can be
                    // traced.
                    outParam = "各项金额" + JsonHelper.Compress(joSum) + "之和与总额不符";
                    return -1;
                }
                return 0;
            }
            catch (Exception ex)
            {
                outParam = "结算金额核对异常：" + ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 门诊结算（2207）交给 HIS：joInpar 为结算入参；HIS 的返回值中 result 交给前端
        /// </summary>
        public int returnOutpatSettlementInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            // The center reply is passed as setlinfo; outpatient and inpatient send the same code,
            // ReturnSettlementInfo, and differ only in description.
            return settlement("ReturnSettlementInfo", joInpar, joRtn, "返回结算信息给HIS", out outParam);
        }

        /// <summary>
        /// 撤销 HIS 的医保结算：joParam 为前端入参（admID、recordID、billID）
        /// </summary>
        public int cancleSettlementInfo(JObject joParam, out string outParam)
        {
            // No setlinfo is sent when cancelling; the request is the front end's own parameters.
            return settlement("CancleSettlementInfo", joParam, null, "取消HIS结算信息", out outParam);
        }

        /// <summary>
        /// 住院预结算（2303）交给 HIS：joParam 为 admID、recordID、billID
        /// </summary>
        public int preSettlementInfo(JObject joParam, JObject joSetlinfo, out string outParam)
        {
            return settlement("PreSettlement", joParam, joSetlinfo, "住院预结算信息交给HIS", out outParam);
        }

        /// <summary>
        /// 住院结算（2304）交给 HIS：joParam 为前端入参；HIS 的返回值中 result 交给前端
        /// </summary>
        public int returnInpatSettlementInfo(JObject joParam, JObject joRtn, out string outParam)
        {
            return settlement("ReturnSettlementInfo", joParam, joRtn, "返回住院结算信息给HIS", out outParam);
        }
    }
}
