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

        public int GetHisPatBaseInfo(out string outParam)
        {
            throw new NotImplementedException("issue 3");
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
