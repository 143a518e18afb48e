/*
 * Runs the mobile payment flow for one HIS request. The constructor reads params[0] and insuAdmObj
 * into MSettl and Global.pat, reporting parse errors through errMsg instead of throwing. Order
 * transactions go to the payment service through invokeOrder, which sends MSettl.payOrdId and
 * payAuthNo, and are checked by parseMPRtnValue. A paid order, whether confirmed by query or
 * announced by callback, goes through record, which saves it to the platform, hands it to HIS and
 * builds the front-end reply. Global.pat is rewritten from the order's setlinfo along the way.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Model;
using DordaVik.Variables;

namespace DordaVik.Business
{
    /// <summary>
    /// 移动支付结算。HIS 入参 params[0]：admID、billID（医院订单号）、recordID、payAuthNo（支付授权码）、
    /// psn_no、psn_name、insuplc_admdvs 与费用明细 feedetail；insuAdmObj.payOrdId 为支付订单号。
    /// M6CallBack 的 params[0] 为支付中心的通知报文（appId、timestamp、encData、signData）。
    /// 订单（6201、6202、6203、6301、6401 的应答与通知的 data）：payOrdId、medOrgOrd、ordStas、setlinfo、setldetail
    /// </summary>
    class MobilePay
    {
        public MSettl MSettl = new MSettl();

        private InvokeHelper invoker = new InvokeHelper();
        private HisIrisServices hIS = new HisIrisServices();
        private MIIrisServices mIS = new MIIrisServices();
        private HisMainBusiness hBus = new HisMainBusiness();
        private JObject joParam;

        public MobilePay(string InParam, out string errMsg)
        {
            errMsg = "";
            try
            {
                JObject joInParam = JObject.Parse(InParam);
                // params is read as text and parsed again as an array; only its first element is
                // used.
                joParam = JObject.FromObject(JArray.Parse(JsonHelper.getDestValue(joInParam, "params"))[0]);
                MSettl.payOrdId = JsonHelper.getDestValue(joInParam, "insuAdmObj.payOrdId");
                MSettl.payAuthNo = JsonHelper.getDestValue(joParam, "payAuthNo");
                MSettl.medOrgOrd = JsonHelper.getDestValue(joParam, "billID");
                MSettl.psnNo = JsonHelper.getDestValue(joParam, "psn_no");
                MSettl.psnName = JsonHelper.getDestValue(joParam, "psn_name");
                MSettl.insuplcAdmdvs = JsonHelper.getDestValue(joParam, "insuplc_admdvs");
                // A missing or non-array feedetail becomes an empty array.
                MSettl.feedetail = joParam["feedetail"] as JArray ?? new JArray();
                // If admID is absent or not an integer, TryParse sets adm_Dr to 0.
                int.TryParse(JsonHelper.getDestValue(joParam, "admID"), out Global.pat.adm_Dr);
                Global.pat.recordID = JsonHelper.getDestValue(joParam, "recordID");
            }
            catch (Exception ex)
            {
                errMsg = "MobilePay 解析入参异常：" + ex.Message;
            }
        }

        /// <summary>
        /// 上传费用（6201）生成订单，下单支付（6202）；outParam 的 result 为已支付的订单
        /// </summary>
        public int MobilePaySettlement(out string outParam)
        {
            JObject joFee = new JObject();
            joFee.Add("medOrgOrd", MSettl.medOrgOrd);
            joFee.Add("psn_no", MSettl.psnNo);
            joFee.Add("psn_name", MSettl.psnName);
            joFee.Add("insuplc_admdvs", MSettl.insuplcAdmdvs);
            joFee.Add("feedetail", MSettl.feedetail);
            JObject joRtn = invoker.invokeMPService("6201", joFee);
            if (parseMPRtnValue(joRtn, out outParam) != 0) return -1;
            // The order number from the 6201 reply replaces any payOrdId taken from insuAdmObj, so
            // 6202 pays the order just created.
            MSettl.payOrdId = JsonHelper.getDestValue(joRtn, "payOrdId");
            if (invokeOrder("6202", out joRtn, out outParam) != 0) return -1;
            // The 6202 reply becomes the result of an answer with code 0.
            outParam = JsonHelper.setIrisReturnValue(0, "支付成功", joRtn).ToString();
            return 0;
        }

        /// <summary>
        /// onlineYBFalg 为 Y 时退款（6203）并取消平台与 HIS 的结算信息，否则撤销未支付的订单（6401）
        /// </summary>
        public int MobilePayCancelSettlement(out string outParam)
        {
            JObject joRtn;
            if (MSettl.onlineYBFalg != "Y")
            {
                if (invokeOrder("6401", out joRtn, out outParam) != 0) return -1;
                outParam = "撤销订单成功";
                return 0;
            }
            // The refund goes first; if either cancel after it fails, the money has already been
            // refunded and the message says so.
            if (invokeOrder("6203", out joRtn, out outParam) != 0) return -1;
            // setPat takes the visit and settlement ids from the refund reply, and
            // mIS.cancleSettlement then uses Global.pat.settlID.
            setPat(joRtn);
            if (mIS.cancleSettlement(Global.pat.settlID, out outParam) != 0)
            {
                outParam = "退款成功，医保平台结算信息取消失败：" + outParam;
                return -1;
            }
            if (hIS.cancleSettlementInfo(joParam, out outParam) != 0)
            {
                outParam = "退款成功，取消HIS结算信息失败：" + outParam;
                return -1;
            }
            outParam = "退款成功";
            return 0;
        }

        /// <summary>
        /// 查询订单（6301），已支付时保存结算信息到平台并返回给 HIS
        /// </summary>
        public int MobilePayConfirmSettlement(out string outParam)
        {
            JObject joRtn;
            if (invokeOrder("6301", out joRtn, out outParam) != 0) return -1;
            // Only the status text PAID is accepted; any other status is reported together with
            // the order number.
            if (JsonHelper.getDestValue(joRtn, "ordStas") != "PAID")
            {
                outParam = "订单未支付：" + MSettl.payOrdId + "，状态 " + JsonHelper.getDestValue(joRtn, "ordStas");
                return -1;
            }
            return record(joRtn, out outParam);
        }

        /// <summary>
        /// 支付中心通知订单已支付：解密验签后保存结算信息，outParam 为给支付中心的应答 {"code":0,"message":"成功"}
        /// </summary>
        public int MobilePayCallbackSettlement(out string outParam)
        {
            int rtn;
            try
            {
                EncryptHelper encryptHelper = new EncryptHelper();
                // The signature covers the notification without encData and signData but with the
                // decrypted order under data, so that copy is built before verifying.
                JObject jo = (JObject)joParam.DeepClone();
                jo.Remove("encData");
                jo.Remove("signData");
                JObject joOrder = JObject.Parse(encryptHelper.decrypt00(JsonHelper.getDestValue(joParam, "encData")));
                jo.Add("data", joOrder);
                if (!encryptHelper.verify(jo, JsonHelper.getDestValue(joParam, "signData")))
                {
                    outParam = "验签失败，请核查!";
                    rtn = -1;
                }
                else
                {
                    rtn = record(joOrder, out outParam);
                }
            }
            catch (Exception ex)
            {
                outParam = "MobilePayCallbackSettlement 异常：" + ex.Message;
                rtn = -1;
            }
            // The answer to the payment center is built on every path, including exceptions: code
            // is 0 or -1, and on failure the message is the error text.
            JObject joAnswer = new JObject();
            joAnswer.Add("code", rtn);
            joAnswer.Add("message", rtn == 0 ? "成功" : outParam);
            outParam = joAnswer.ToString();
            return rtn;
        }

        /// <summary>
        /// 以订单的 setlinfo、setldetail 作中心结算返回值，如门诊结算（M5）保存平台结算信息与明细并返回给 HIS
        /// </summary>
        private int record(JObject joOrder, out string outParam)
        {
            setPat(joOrder);
            // A center-style reply {"infcode":0,"output":{"setlinfo":...,"setldetail":...}} is
            // built so that saveSettlement and saveSettlementDetail, which read output.setlinfo
            // and output.setldetail, can take the order as it is.
            JObject joCenterRtn = new JObject();
            joCenterRtn.Add("infcode", 0);
            joCenterRtn.Add("output", new JObject(new JProperty("setlinfo", joOrder["setlinfo"]), new JProperty("setldetail", joOrder["setldetail"])));
            // The steps run in order: platform settlement, its fund details, HIS, then the
            // front-end reply; a failure returns before the later steps.
            if (mIS.saveSettlement(joCenterRtn, out outParam) != 0)
            {
                outParam = "支付成功，但云医保平台保存失败：" + outParam;
                return -1;
            }
            if (mIS.saveSettlementDetail(joCenterRtn, out outParam) != 0)
            {
                outParam = "云医保平台保存结算明细失败：" + outParam;
                return -1;
            }
            if (hIS.returnOutpatSettlementInfo(joOrder, (JObject)joOrder["setlinfo"], out outParam) != 0)
            {
                outParam = "返回结算信息给HIS失败：" + outParam;
                return -1;
            }
            // HIS's reply, parsed as JSON, is reshaped for the front end, and that outParam in
            // turn becomes the result of the final answer.
            hBus.returnToFrontEndAfterSettlement(joCenterRtn, JObject.Parse(outParam), out outParam);
            outParam = JsonHelper.setIrisReturnValue(0, "结算成功", JObject.Parse(outParam)).ToString();
            return 0;
        }

        private void setPat(JObject joOrder)
        {
            // Every field comes from the order's setlinfo except billID, which is the hospital
            // order number medOrgOrd.
            Global.pat.psn_no = JsonHelper.getDestValue(joOrder, "setlinfo.psn_no");
            Global.pat.name = JsonHelper.getDestValue(joOrder, "setlinfo.psn_name");
            Global.pat.mdtrtID = JsonHelper.getDestValue(joOrder, "setlinfo.mdtrt_id");
            Global.pat.insuplc_admdvs = JsonHelper.getDestValue(joOrder, "setlinfo.insuplc_admdvs");
            Global.pat.settlID = JsonHelper.getDestValue(joOrder, "setlinfo.setl_id");
            Global.pat.billID = JsonHelper.getDestValue(joOrder, "medOrgOrd");
        }

        /// <summary>
        /// 订单交易（6202、6203、6301、6401）：入参 payOrdId、payAuthNo
        /// </summary>
        private int invokeOrder(string funNO, out JObject joRtn, out string outParam)
        {
            JObject joOrder = new JObject();
            joOrder.Add("payOrdId", MSettl.payOrdId);
            joOrder.Add("payAuthNo", MSettl.payAuthNo);
            joRtn = invoker.invokeMPService(funNO, joOrder);
            return parseMPRtnValue(joRtn, out outParam);
        }

        /// <summary>
        /// 验签通过的应答带 success 为 True；否则为支付中心的 message，或整个返回值
        /// </summary>
        private static int parseMPRtnValue(JObject jo, out string errMsg)
        {
            errMsg = "";
            // Only the exact text True counts as success. For {"success":false,"message":"x"} the
            // error is x; with no message it is the whole reply as compact JSON.
            if (JsonHelper.getDestValue(jo, "success") == "True") return 0;
            errMsg = JsonHelper.getDestValue(jo, "message");
            if (errMsg == "") errMsg = jo.ToString(Formatting.None);
            return -1;
        }
    }
}
