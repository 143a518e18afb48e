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
            JObject joIn = new JObject();
            joIn.Add("code", code);
            joIn.Add("params", new JArray(param));
            JObject joRtn = invoker.invokeInsuService(joIn.ToString(), desc);
            if (JsonHelper.parseIrisRtnValue(joRtn, out outParam) != 0) return -1;
            outParam = JsonHelper.getDestValue(joRtn, "result");
            return 0;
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
            param.Add("SignDate", DateTime.Now.ToString("yyyy-MM-dd"));
            string outParam;
            if (invoke("09010001", param, "查询签到记录", out outParam) != 0) return false;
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
            foreach (JObject jo in new[] { baseinfo, insuinfo, idinfo }) param.Merge(jo);
            return invoke("09010030", param, "保存患者本次就诊参保信息", out outParam);
        }

        /// <summary>
        /// 保存住院登记（2401）：joInpar 为登记报文，joRtn 为中心返回值（含 type、validflag、regstate）
        /// </summary>
        public int saveInpatRegisterInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            JObject mdtrtinfo = (JObject)joInpar["input"]["mdtrtinfo"];
            return saveRegisterInfo(joInpar, joRtn, mdtrtinfo, mdtrtinfo, out outParam);
        }

        /// <summary>
        /// 保存登记：reg 为含险种和就诊凭证的部分，mdtrtinfo 为含医疗类别和病种的就诊信息
        /// </summary>
        private int saveRegisterInfo(JObject joInpar, JObject joRtn, JObject reg, JObject mdtrtinfo, out string outParam)
        {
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
            param.Add("feedetail", joHisFee["feedetail"]);
            return invoke("09010037", param, "HIS费用转换医保编码", out outParam);
        }

        public int saveOutpatRegisterInfo(JObject joInpar, JObject joRtn, JObject joMdtrtInfo, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int getSumFee(out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int convertSettlementWithInsuCode(JObject joCenterRtn, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int saveSettlement(JObject joCenterRtn, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int saveSettlementDetail(JObject joCenterRtn, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public int cancleSettlement(string setlId, out string outParam)
        {
            throw new NotImplementedException("issue 5");
        }

        public JObject QuerySettlementInfo(JObject joSql)
        {
            throw new NotImplementedException("issue 5");
        }
    }
}
