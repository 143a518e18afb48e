using System;
using Newtonsoft.Json.Linq;

namespace DordaVik.Helper
{
    /// <summary>
    /// 移动支付报文加解密与验签
    /// </summary>
    class EncryptHelper
    {
        public string decrypt00(string encData)
        {
            throw new NotImplementedException("issue 7");
        }

        public bool verify(JObject jo, string signData)
        {
            throw new NotImplementedException("issue 7");
        }
    }
}
