/*
 * Shows a pre-settlement result for the user to confirm or cancel: one line with the patient name
 * and the four amounts from setlinfo, and a grid of the fee items. It only displays data, and the
 * caller acts on the dialog result.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;

namespace DordaVik.Forms
{
    /// <summary>
    /// 预结算信息：医疗费总额、基金支付、个人账户支付和现金支付，及本次就诊的费用项目；确定结算，关闭取消
    /// </summary>
    public class SettlementInfo : PlainDialog
    {
        public Label lblAmounts = new Label();
        public DataGridView dgvItems = new DataGridView { ReadOnly = true, AllowUserToAddRows = false };

        /// <param name="jo">MIIrisServices.convertSettlementWithInsuCode 的结果：setlinfo、setldetail、items</param>
        public SettlementInfo(JObject jo) : base("医保预结算信息")
        {
            ClientSize = new Size(700, 440);
            btnOK.Location = new Point(500, 400);
            btnClose.Location = new Point(590, 400);
            // Missing amount fields show as blanks, not errors.
            lblAmounts.Text = "姓名：" + JsonHelper.getDestValue(jo, "setlinfo.psn_name")
                + "    医疗费总额：" + JsonHelper.getDestValue(jo, "setlinfo.medfee_sumamt")
                + "    基金支付：" + JsonHelper.getDestValue(jo, "setlinfo.fund_pay_sumamt")
                + "    个人账户支付：" + JsonHelper.getDestValue(jo, "setlinfo.acct_pay")
                + "    现金支付：" + JsonHelper.getDestValue(jo, "setlinfo.psn_cash_pay");
            lblAmounts.SetBounds(10, 10, 680, 30);
            dgvItems.SetBounds(10, 50, 680, 340);
            JArray items = jo["items"] as JArray;
            // A missing or non-array items value becomes an empty table, so the grid is still
            // bound.
            dgvItems.DataSource = (items ?? new JArray()).ToObject<DataTable>();
            Controls.AddRange(new Control[] { lblAmounts, dgvItems });
        }
    }
}
