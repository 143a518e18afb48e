/*
 * A dialog where the operator pastes the center's reply, with the transaction's function number
 * shown in the title.
 */
using System;
using System.Windows.Forms;

namespace DordaVik.Forms
{
    /// <summary>
    /// 联调用：操作员粘贴中心对该交易的返回值
    /// </summary>
    public class CenterResult : PlainDialog
    {
        public string returnData = "";
        public TextBox tbReturnData = new TextBox();

        public CenterResult() : base("中心返回值")
        {
            tbReturnData.Multiline = true;
            tbReturnData.SetBounds(10, 10, 400, 180);
            Controls.Add(tbReturnData);
            // Only the OK click copies the text, so returnData stays empty if the dialog closes
            // any other way.
            btnOK.Click += (s, e) => returnData = tbReturnData.Text;
        }

        public void setTradeNo(string funNO)
        {
            Text = "中心返回值(" + funNO + ")";
        }
    }
}
