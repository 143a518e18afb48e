/*
 * Talks to the insurance platform with {"code":"0901xxxx","params":[param]} requests sent through
 * InvokeHelper.invokeInsuService. Parameters are built in layers: baseParam gives hospital,
 * interface and operator, visitParam adds the current visit from Global.pat, registerParam adds
 * the registration type, and settlementParam adds a settlement number and time. Most methods go
 * through invoke, which checks the reply and returns only its result text. updateSettlement and
 * QuerySettlementInfo use call and return the raw reply. The settlementColumns table maps center
 * settlement fields to platform columns for both saving and updating.
 */
using System;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik.Business
{
    /// <summary>
    /// 医保平台服务：请求为 {"code":"0901xxxx","params":[...]}，返回 errorCode、errorMessage、result
    /// </summary>
    class MIIrisServices
    {
        private InvokeHelper invoker = new InvokeHelper();

        /// <summary>
        /// 调用平台服务，成功时 outParam 为 result 的 JSON 文本
        /// </summary>
        private int invoke(string code, JObject param, string desc, out string outParam)
        {
            JObject joRtn = call(code, param, desc);
            if (JsonHelper.parseIrisRtnValue(joRtn, out outParam) != 0) return -1;
            // On failure outParam is the error text from parseIrisRtnValue; on success only the
            // result node is kept, unlike HisIrisServices, whose invoke keeps the whole reply.
            outParam = JsonHelper.getDestValue(joRtn, "result");
            return 0;
        }

        /// <summary>
        /// 调用平台服务，返回其返回值
        /// </summary>
        private JObject call(string code, JObject param, string desc)
        {
            JObject joIn = new JObject();
            joIn.Add("code", code);
            // params is a one-element array holding the single parameter object.
            joIn.Add("params", new JArray(param));
            return invoker.invokeInsuService(joIn.ToString(), desc);
        }

        /// <summary>
        /// 医院、接口和操作员
        /// </summary>
        private JObject baseParam()
        {
            JObject jo = new JObject();
            jo.Add("HospitalDr", Global.inf.hospitalDr);
            jo.Add("InterfaceDr", Global.inf.interfaceDr);
            jo.Add("updateUserID", Global.user.ID);
            return jo;
        }

        /// <summary>
        /// 今天该操作员在本接口是否已签到；已签到时返回签到号
        /// </summary>
        public bool isSigned(ref string signno)
        {
            JObject param = baseParam();
            param.Add("OperatorNO", Global.user.ID);
            // The sign-in record is looked up by calendar day on the local clock, so a sign-in
            // from an earlier day does not count.
            param.Add("SignDate", DateTime.Now.ToString("yyyy-MM-dd"));
            string outParam;
            // A failed lookup returns false, the same as a missing record.
            if (invoke("09010001", param, "查询签到记录", out outParam) != 0) return false;
            // Only the first data row is read; an empty SignNo is treated as no record, leaving
            // signno unchanged and returning false.
            string no = JsonHelper.getDestValue(JObject.Parse(outParam), "data[0].SignNo");
            if (no == "") return false;
            signno = no;
            return true;
        }

        /// <summary>
        /// 保存签到记录
        /// </summary>
        public int saveSignRecord(string signno, out string outParam)
        {
            JObject param = baseParam();
            param.Add("SignNo", signno);
            param.Add("OperatorNO", Global.user.ID);
            param.Add("OperatorName", Global.user.name);
            param.Add("MAC", Global.curEvt.mac);
            param.Add("IP", Global.curEvt.ip);
            param.Add("SignDate", DateTime.Now.ToString("yyyy-MM-dd"));
            return invoke("09010002", param, "保存签到记录", out outParam);
        }

        /// <summary>
        /// 医院、接口、操作员和当前就诊（Adm_Dr、MdtrtID）
        /// </summary>
        private JObject visitParam()
        {
            JObject jo = baseParam();
            jo.Add("Adm_Dr", Global.pat.adm_Dr);
            jo.Add("MdtrtID", Global.pat.mdtrtID);
            return jo;
        }

        /// <summary>
        /// 当前就诊某类登记（1 住院，3 门诊）
        /// </summary>
        private JObject registerParam(int type)
        {
            JObject jo = visitParam();
            jo.Add("Type", type);
            return jo;
        }

        /// <summary>
        /// 保存患者本次就诊用的参保信息：人员基本信息、所选参保信息和身份信息
        /// </summary>
        public int insertPatCurInsuInfo(JObject baseinfo, JObject insuinfo, JObject idinfo, out string outParam)
        {
            JObject param = visitParam();
            // Later objects are merged over earlier ones, so under Merge's default settings a
            // same-named non-null plain value in idinfo replaces one from insuinfo, which in turn
            // replaces one from baseinfo.
            foreach (JObject jo in new[] { baseinfo, insuinfo, idinfo }) param.Merge(jo);
            return invoke("09010030", param, "保存患者本次就诊参保信息", out outParam);
        }

        /// <summary>
        /// 保存住院登记（2401）：joInpar 为登记报文，joRtn 为中心返回值（含 type、validflag、regstate）
        /// </summary>
        public int saveInpatRegisterInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            // A 2401 message carries insurance type, certificate, medical type and disease in one
            // mdtrtinfo object, so that object serves as both reg and mdtrtinfo.
            JObject mdtrtinfo = (JObject)joInpar["input"]["mdtrtinfo"];
            return saveRegisterInfo(joInpar, joRtn, mdtrtinfo, mdtrtinfo, out outParam);
        }

        /// <summary>
        /// 保存登记：reg 为含险种和就诊凭证的部分，mdtrtinfo 为含医疗类别和病种的就诊信息
        /// </summary>
        private int saveRegisterInfo(JObject joInpar, JObject joRtn, JObject reg, JObject mdtrtinfo, out string outParam)
        {
            // The registration type, validflag and regstate are read from joRtn itself, not from
            // its output, so the caller must put them there first; a missing type makes the int
            // cast throw.
            JObject param = registerParam((int)joRtn["type"]);
            param.Add("PersonnelNO", Global.pat.psn_no);
            param.Add("PatientName", Global.pat.name);
            param.Add("ValidFlag", joRtn["validflag"]);
            param.Add("RegState", joRtn["regstate"]);
            param.Add("MedicalType", mdtrtinfo["med_type"]);
            param.Add("InsuType", reg["insutype"]);
            param.Add("CertificateType", reg["mdtrt_cert_type"]);
            param.Add("CertificateNO", reg["mdtrt_cert_no"]);
            param.Add("InsuranceAreaCode", Global.pat.insuplc_admdvs);
            param.Add("DiseasecCode", mdtrtinfo["dise_codg"]);
            param.Add("DiseasecName", mdtrtinfo["dise_name"]);
            // The full request and reply are stored as compact JSON text alongside the extracted
            // fields.
            param.Add("inParam", JsonHelper.Compress(joInpar));
            param.Add("outParam", JsonHelper.Compress(joRtn));
            return invoke("09010031", param, "保存登记信息", out outParam);
        }

        /// <summary>
        /// 作废当前就诊的登记（1 住院，3 门诊）
        /// </summary>
        public int cancleRegister(int type, out string outParam)
        {
            return invoke("09010032", registerParam(type), "取消登记信息", out outParam);
        }

        /// <summary>
        /// 当前就诊的有效登记：data 含 MedicalType、InsuType、CertificateType、CertificateNO、InsuranceAreaCode、DiseasecCode、DiseasecName
        /// </summary>
        public int queryRegisterInfo(int type, out string outParam)
        {
            return invoke("09010033", registerParam(type), "查询登记信息", out outParam);
        }

        /// <summary>
        /// 删除当前就诊已上传的费用
        /// </summary>
        public int deleteFee(out string outParam)
        {
            return invoke("09010034", visitParam(), "删除费用", out outParam);
        }

        /// <summary>
        /// 保存中心已接收的一批费用
        /// </summary>
        public int insertFee(JArray jaFee, out string outParam)
        {
            // Rows are sent as given and tied to the current visit through visitParam; insertFee
            // and updateFee differ only in the service code.
            JObject param = visitParam();
            param.Add("rows", jaFee);
            return invoke("09010035", param, "保存上传费用", out outParam);
        }

        /// <summary>
        /// 按中心对每条费用的返回（output.result）更新费用
        /// </summary>
        public int updateFee(JArray jaFee, out string outParam)
        {
            JObject param = visitParam();
            param.Add("rows", jaFee);
            return invoke("09010036", param, "更新上传费用", out outParam);
        }

        /// <summary>
        /// HIS 费用（feedetail）按平台的对照转为医保目录编码：data 为费用行，未对照的 validFlag 为 N
        /// </summary>
        public int convertHisFeeWithInsuCode(JObject joHisFee, out string outParam)
        {
            JObject param = visitParam();
            param.Add("psn_no", Global.pat.psn_no);
            // Only the feedetail node of the HIS fee object is sent, together with psn_no.
            param.Add("feedetail", joHisFee["feedetail"]);
            return invoke("09010037", param, "HIS费用转换医保编码", out outParam);
        }

        /// <summary>
        /// 保存门诊挂号（2201）：joInpar 为挂号报文，joRtn 为中心返回值，joMdtrtInfo 为就诊信息上传（2203A）报文
        /// </summary>
        public int saveOutpatRegisterInfo(JObject joInpar, JObject joRtn, JObject joMdtrtInfo, out string outParam)
        {
            // For an outpatient registration, insurance type and certificate come from the 2201
            // data, while medical type and disease come from the separate 2203A message.
            return saveRegisterInfo(joInpar, joRtn, (JObject)joInpar["input"]["data"], (JObject)joMdtrtInfo["input"]["mdtrtinfo"], out outParam);
        }

        /// <summary>
        /// 当前就诊已上传费用的汇总：data.Sumamt、FullOwnPayAmount、OverLimitAmount、PreSelfPayAmount，无费用时为空
        /// </summary>
        public int getSumFee(out string outParam)
        {
            return invoke("09010038", visitParam(), "费用汇总", out outParam);
        }

        /// <summary>
        /// 预结算转为展示用：setlinfo、setldetail 和本次就诊的费用项目（items）；
        /// 并记下总费用、个人账户支付和基金支付，结算读卡验密时交给读卡器
        /// </summary>
        public int convertSettlementWithInsuCode(JObject joCenterRtn, out string outParam)
        {
            JToken setlinfo = joCenterRtn["output"]["setlinfo"];
            // These three amounts are stored on Global.Set before the platform call, so they stay
            // set even if the conversion below fails.
            Global.Set.fZFY = (decimal)setlinfo["medfee_sumamt"];
            Global.Set.fZHZFJE = (decimal)setlinfo["acct_pay"];
            Global.Set.fYBZFJE = (decimal)setlinfo["fund_pay_sumamt"];
            JObject param = visitParam();
            param.Add("output", joCenterRtn["output"]);
            return invoke("09010039", param, "预结算信息转换", out outParam);
        }

        /// <summary>
        /// BS_MedInsuSettlement 的列和 setlinfo 中对应的项，两两成对
        /// </summary>
        private static readonly string[] settlementColumns = {
            "SettlementID", "setl_id", "MdtrtID", "mdtrt_id", "PersonnelNO", "psn_no", "PatientName", "psn_name",
            "InsuranceType", "insutype", "PersonType", "psn_type", "SettlementTime", "setl_time", "MedicalType", "med_type",
            "Sumamt", "medfee_sumamt", "OwnPayAmount", "fulamt_ownpay_amt", "ActualPayDeductible", "act_pay_dedc",
            "OverLimitAmount", "overlmt_selfpay", "PreSelfPayAmount", "preselfpay_amt", "InPolicyRangeAmount", "inscp_scp_amt",
            "CivilserviceAllowancePay", "cvlserv_pay", "SeriousIllnessPay", "hifmi_pay", "LargeExpensesSupplementPay", "hifob_pay",
            "MedicalAssistPay", "maf_pay", "HospitalPartAmount", "hosp_part_amt", "OtherPay", "oth_pay", "FundPaySumamt", "fund_pay_sumamt",
            "PersonPaySumamt", "psn_part_amt", "PersonCashPay", "psn_cash_pay", "Balance", "balc", "AccountPaySumamt", "acct_pay",
            "AccountMutualAidAmount", "acct_mulaid_pay", "ClearingOrgan", "clr_optins", "ClearingWay", "clr_way", "ClearingType", "clr_type" };

        /// <summary>
        /// 保存结算（中心返回值 output.setlinfo）为有效的结算单（BillType 1）
        /// </summary>
        public int saveSettlement(JObject joCenterRtn, out string outParam)
        {
            JToken setlinfo = joCenterRtn["output"]["setlinfo"];
            JObject param = settlementParam((string)setlinfo["setl_id"]);
            // AdmID and Adm_Dr, like insuplc_admdvs and InsuranceAreaCode, are sent with the same
            // value under two names.
            param.Add("Adm_Dr", Global.pat.adm_Dr);
            param.Add("AdmID", Global.pat.adm_Dr);
            param.Add("admType", Global.pat.admType);
            param.Add("insuplc_admdvs", Global.pat.insuplc_admdvs);
            param.Add("InsuranceAreaCode", Global.pat.insuplc_admdvs);
            // The new bill is flagged valid and not reversed.
            param.Add("BillType", 1);
            param.Add("ValidFlag", 1);
            param.Add("ReversalFlag", 0);
            // Even positions are platform columns and odd positions are setlinfo keys: i=0 sets
            // param["SettlementID"] from setlinfo["setl_id"], and i=2 sets param["MdtrtID"] from
            // mdtrt_id. The indexer is used instead of Add because settlementParam has already
            // added SettlementID, and Add would throw on the duplicate name.
            for (int i = 0; i < settlementColumns.Length; i += 2)
                param[settlementColumns[i]] = setlinfo[settlementColumns[i + 1]];
            return invoke("09010040", param, "保存结算信息", out outParam);
        }

        /// <summary>
        /// 保存结算的基金分项（中心返回值 output.setldetail）
        /// </summary>
        public int saveSettlementDetail(JObject joCenterRtn, out string outParam)
        {
            // Settlement number and visit id are read from output.setlinfo and the fund rows from
            // output.setldetail, the same reply shape saveSettlement reads.
            JObject param = settlementParam(JsonHelper.getDestValue(joCenterRtn, "output.setlinfo.setl_id"));
            param.Add("MdtrtID", JsonHelper.getDestValue(joCenterRtn, "output.setlinfo.mdtrt_id"));
            param.Add("rows", joCenterRtn["output"]["setldetail"]);
            return invoke("09010041", param, "保存结算明细", out outParam);
        }

        /// <summary>
        /// 作废结算单并记一张冲销单（BillType -1，ValidFlag 0）
        /// </summary>
        public int cancleSettlement(string setlId, out string outParam)
        {
            return invoke("09010042", settlementParam(setlId), "取消结算信息", out outParam);
        }

        /// <summary>
        /// 医院、接口、操作员、结算号和发生时间
        /// </summary>
        private JObject settlementParam(string setlId)
        {
            JObject param = baseParam();
            // Hospital and interface are sent again under the names Hospital_Dr and Interface_Dr,
            // in addition to baseParam's HospitalDr and InterfaceDr.
            param.Add("Hospital_Dr", Global.inf.hospitalDr);
            param.Add("Interface_Dr", Global.inf.interfaceDr);
            param.Add("SettlementID", setlId);
            // OccurTime is the local time the request is built, not the settlement time from the
            // center.
            param.Add("OccurTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            return param;
        }

        /// <summary>
        /// 按中心的结算信息（5203 output.setlinfo）更新平台上该就诊的有效结算单，返回平台返回值
        /// </summary>
        public JObject updateSettlement(string admID, JToken setlinfo)
        {
            JObject param = baseParam();
            param.Add("AdmID", admID);
            // Uses the same column pairing as saveSettlement, but is keyed by the given AdmID
            // instead of the current visit and sets no bill flags.
            for (int i = 0; i < settlementColumns.Length; i += 2)
                param[settlementColumns[i]] = setlinfo[settlementColumns[i + 1]];
            // The raw platform reply is returned without a check, so the caller has to test its
            // errorCode.
            return call("09010044", param, "更新结算信息");
        }

        /// <summary>
        /// 执行 joSql.sqlStr 查询结算信息（joSql.sqlParams 中的值作 @名 参数），返回平台返回值（result.data 为各行）
        /// </summary>
        public JObject QuerySettlementInfo(JObject joSql)
        {
            JObject param = baseParam();
            param.Add("sqlStr", joSql["sqlStr"]);
            // sqlParams is sent only when present, so a query without parameters goes as sqlStr
            // alone.
            if (joSql["sqlParams"] != null) param.Add("sqlParams", joSql["sqlParams"]);
            return call("09010059", param, "查询结算信息");
        }
    }
}
