using System;
using DordaVik.Model;

namespace DordaVik.Business
{
    /// <summary>
    /// 移动支付结算
    /// </summary>
    class MobilePay
    {
        public MSettl MSettl = new MSettl();

        public MobilePay(string InParam, out string errMsg)
        {
            throw new NotImplementedException("issue 7");
        }

        public int MobilePaySettlement(out string outParam)
        {
            throw new NotImplementedException("issue 7");
        }

        public int MobilePayCancelSettlement(out string outParam)
        {
            throw new NotImplementedException("issue 7");
        }

        public int MobilePayConfirmSettlement(out string outParam)
        {
            throw new NotImplementedException("issue 7");
        }

        public int MobilePayCallbackSettlement(out string outParam)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
