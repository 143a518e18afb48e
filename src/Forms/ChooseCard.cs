/*
 * Collects the credential type, patient name, certificate number and the in-province flag from the
 * operator, and copies them into the public fields when OK is clicked.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DordaVik.Forms
{
    /// <summary>
    /// 选择就诊凭证：01 医保电子凭证，02 身份证，03 社保卡
    /// </summary>
    public class ChooseCard : PlainDialog
    {
        public string sP_CertType = "";
        public string PatName = "";
        public string sP_CertNO = "";
        public string sP_IDNO = "";
        public bool bOtherProvLocal;

        /// <summary>
        /// The voucher button starts checked, so a fresh dialog yields type 01 unless the operator
        /// changes it.
        /// </summary>
        public RadioButton rbVoucher = new RadioButton { Text = "医保电子凭证", Checked = true };
        public RadioButton rbIDCard = new RadioButton { Text = "身份证" };
        public RadioButton rbSSCard = new RadioButton { Text = "社保卡" };
        public TextBox tbName = new TextBox();
        public TextBox tbCertNO = new TextBox();
        public CheckBox cbOtherProvLocal = new CheckBox { Text = "省内异地" };

        public ChooseCard() : base("选择就诊凭证")
        {
            rbVoucher.SetBounds(20, 15, 120, 24);
            rbIDCard.SetBounds(150, 15, 100, 24);
            rbSSCard.SetBounds(260, 15, 100, 24);
            Controls.Add(new Label { Text = "姓名", Bounds = new Rectangle(20, 60, 80, 24) });
            tbName.SetBounds(110, 58, 280, 24);
            Controls.Add(new Label { Text = "身份证号", Bounds = new Rectangle(20, 100, 80, 24) });
            tbCertNO.SetBounds(110, 98, 280, 24);
            cbOtherProvLocal.SetBounds(20, 140, 200, 24);
            Controls.AddRange(new Control[] { rbVoucher, rbIDCard, rbSSCard, tbName, tbCertNO, cbOtherProvLocal });
            btnOK.Click += (s, e) =>
            {
                // Codes follow the radio order, 01 for the voucher and 02 for the ID card; any
                // other state, including none checked, maps to 03.
                sP_CertType = rbVoucher.Checked ? "01" : rbIDCard.Checked ? "02" : "03";
                PatName = tbName.Text.Trim();
                sP_CertNO = tbCertNO.Text.Trim();
                // The ID number always mirrors the entered certificate number, whichever
                // credential type was chosen.
                sP_IDNO = sP_CertNO;
                bOtherProvLocal = cbOtherProvLocal.Checked;
            };
        }
    }
}
