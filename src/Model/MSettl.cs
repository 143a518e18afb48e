namespace DordaVik.Model
{
    /// <summary>
    /// 移动支付结算数据
    /// </summary>
    public class MSettl
    {
        public string onlineYBFalg = "";
    }
}
