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

        public int insertPatCurInsuInfo(JObject baseinfo, JObject insuinfo, JObject idinfo, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int saveInpatRegisterInfo(JObject joInpar, JObject joRtn, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int cancleRegister(int type, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int queryRegisterInfo(int type, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int deleteFee(out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int insertFee(JArray jaFee, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int updateFee(JArray jaFee, out string outParam)
        {
            throw new NotImplementedException("issue 4");
        }

        public int convertHisFeeWithInsuCode(JObject joHisFee, out string outParam)
        {
            throw new NotImplementedException("issue 4");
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
