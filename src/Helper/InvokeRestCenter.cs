using System;

namespace DordaVik.Helper
{
    /// <summary>
    /// 向 Global.curEvt.URL 发送移动支付请求
    /// </summary>
    class InvokeRestCenter
    {
        public int Business(string data, ref string rtn, ref string error)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
