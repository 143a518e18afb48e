/*
 * Registration dialog in which the caller fills DtDiagnose, shows the form and, after OK, reads
 * the chosen codes from public string fields. Each code-list combo is built by one helper and
 * starts with no selection. When OK is clicked, the handler converts each displayed name back to
 * its code. An empty selection gives an empty string, so callers must handle blank values.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DordaVik.Common;

namespace DordaVik.Forms
{
    /// <summary>
    /// 医保登记：险种类型、医疗类别、结算方式和门诊慢特病病种（国家编码，Code、Name），手术操作，
    /// 是否使用个人账户，并列出诊断；确定时按所选项填写各字段
    /// </summary>
    public class OutpatientRegistration : PlainDialog
    {
        public ComboBox dblkcbxInsuranceType, dblkcbxMedicalType, dblkcbxSettelmentWay, dblkcbxDisease;
        /// <summary>
        /// These fields keep their empty defaults until OK is clicked, so they are meaningful only
        /// after the dialog returns OK.
        /// </summary>
        public string insuType = "", med_type = "", psn_setlway = "", diseCodg = "", diseName = "", oprn_oprt_code = "", oprn_oprt_name = "", personAccountUsedFlag = "";
        /// <summary>
        /// The caller assigns this table before the dialog is shown, because it is bound only when
        /// the form loads.
        /// </summary>
        public DataTable DtDiagnose;
        public TextBox tbOprnCode = new TextBox();
        public TextBox tbOprnName = new TextBox();
        /// <summary>
        /// The account box starts checked, so the flag is "1" unless the user clears it.
        /// </summary>
        public CheckBox cbAccount = new CheckBox { Text = "使用个人账户", Checked = true };
        public DataGridView dgvDiagnose = new DataGridView { ReadOnly = true, AllowUserToAddRows = false };

        public OutpatientRegistration() : base("医保登记")
        {
            ClientSize = new Size(640, 440);
            btnOK.Location = new Point(440, 400);
            btnClose.Location = new Point(530, 400);
            dblkcbxInsuranceType = list("险种类型", "insutype", 10, 10);
            dblkcbxMedicalType = list("医疗类别", "med_type", 320, 10);
            dblkcbxSettelmentWay = list("结算方式", "psn_setlway", 10, 45);
            dblkcbxDisease = list("慢特病种", "dise", 320, 45);
            Controls.Add(new Label { Text = "手术操作", Bounds = new Rectangle(10, 83, 80, 24) });
            tbOprnCode.SetBounds(95, 80, 120, 24);
            tbOprnName.SetBounds(225, 80, 200, 24);
            cbAccount.SetBounds(440, 80, 150, 24);
            dgvDiagnose.SetBounds(10, 120, 620, 270);
            Controls.AddRange(new Control[] { tbOprnCode, tbOprnName, cbAccount, dgvDiagnose });
            // Binding on Load lets the caller set DtDiagnose after construction.
            Load += (s, e) => dgvDiagnose.DataSource = DtDiagnose;
            btnOK.Click += (s, e) =>
            {
                insuType = code(dblkcbxInsuranceType);
                med_type = code(dblkcbxMedicalType);
                psn_setlway = code(dblkcbxSettelmentWay);
                diseCodg = code(dblkcbxDisease);
                // The disease name is kept only when a code was found, so an unmatched text leaves
                // both fields empty.
                diseName = diseCodg == "" ? "" : dblkcbxDisease.Text;
                oprn_oprt_code = tbOprnCode.Text.Trim();
                oprn_oprt_name = tbOprnName.Text.Trim();
                // The account flag is stored as the string "1" or "0".
                personAccountUsedFlag = cbAccount.Checked ? "1" : "0";
            };
        }

        /// <summary>
        /// 一个带标签的编码下拉框，初始不选
        /// </summary>
        private ComboBox list(string label, string codeList, int x, int y)
        {
            Controls.Add(new Label { Text = label, Bounds = new Rectangle(x, y + 3, 80, 24) });
            ComboBox cbx = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Bounds = new Rectangle(x + 85, y, 210, 24) };
            Controls.Add(cbx);
            cbx.DisplayMember = "Name";
            cbx.ValueMember = "Code";
            // The combo is bound to the named code table, which must have Code and Name columns.
            cbx.DataSource = CodeLists.Table(codeList);
            // Binding a data source selects the first item, so the index is reset to -1 to start
            // with no selection.
            cbx.SelectedIndex = -1;
            return cbx;
        }

        /// <summary>
        /// 下拉框所选名称的编码，未选时为空串
        /// </summary>
        private static string code(ComboBox cbx)
        {
            // The code is found by matching the displayed text against Name; with duplicate names
            // the first row wins, and with no selection nothing matches and "" is returned.
            foreach (DataRow row in ((DataTable)cbx.DataSource).Rows)
                if ((string)row["Name"] == cbx.Text) return (string)row["Code"];
            return "";
        }
    }
}
