/*
 * Holds a mobile-payment settlement in public fields; strings start empty and feedetail starts as
 * an empty array, so readers need no null checks.
 */
using Newtonsoft.Json.Linq;

namespace DordaVik.Model
{
    /// <summary>
    /// 移动支付结算数据
    /// </summary>
    public class MSettl
    {
        public string onlineYBFalg = "";
        public string payOrdId = "";
        public string payAuthNo = "";
        public string medOrgOrd = "";
        public string psnNo = "";
        public string psnName = "";
        public string insuplcAdmdvs = "";
        public JArray feedetail = new JArray();
    }
}
