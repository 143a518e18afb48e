/*
 * Shows a person's insurance query result and lets the user pick one insurance row and one
 * identity row. The base info is shown as a single text line. Both lists are turned into read-only
 * single-select grids. On OK, the chosen row positions are stored so the caller can index the
 * original arrays.
 */
using System.Data;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;

namespace DordaVik.Forms
{
    /// <summary>
    /// 参保人信息：基本信息、参保信息（选一行）和身份信息（选一行），行序与 1101 返回的数组一致
    /// </summary>
    public class PatientInsuInfo : PlainDialog
    {
        public DataGridView dgvInsuInfo = new DataGridView();
        public DataGridView dgvIdInfo = new DataGridView();
        public Label lblBaseInfo = new Label();
        public int insuInfoIndex;
        public int idInfoIndex;

        /// <param name="codeRtn">平台 09010054 的返回值：result 为转换成名称后的 1101 output</param>
        public PatientInsuInfo(JObject codeRtn) : base("参保人信息")
        {
            ClientSize = new System.Drawing.Size(900, 520);
            btnOK.Location = new System.Drawing.Point(700, 480);
            btnClose.Location = new System.Drawing.Point(790, 480);
            // The base info arrives as JSON text. When the path is absent it becomes an empty
            // object, so every label field shows blank.
            JObject baseinfo = JsonHelper.getDestValue(codeRtn, "result.baseinfo") == "" ? new JObject() : JObject.Parse(JsonHelper.getDestValue(codeRtn, "result.baseinfo"));
            lblBaseInfo.Text = "姓名：" + JsonHelper.getDestValue(baseinfo, "psn_name") + "    性别：" + JsonHelper.getDestValue(baseinfo, "gend")
                + "    证件号码：" + JsonHelper.getDestValue(baseinfo, "certno") + "    人员编号：" + JsonHelper.getDestValue(baseinfo, "psn_no")
                + "    出生日期：" + JsonHelper.getDestValue(baseinfo, "brdy") + "    年龄：" + JsonHelper.getDestValue(baseinfo, "age");
            lblBaseInfo.SetBounds(10, 10, 880, 30);
            dgvInsuInfo.SetBounds(10, 50, 880, 250);
            dgvIdInfo.SetBounds(10, 310, 880, 160);
            // Single, full-row selection makes CurrentRow the one row the user picked.
            foreach (DataGridView dgv in new[] { dgvInsuInfo, dgvIdInfo })
            {
                dgv.ReadOnly = true;
                dgv.AllowUserToAddRows = false;
                dgv.MultiSelect = false;
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            dgvInsuInfo.DataSource = table(codeRtn, "result.insuinfo");
            dgvIdInfo.DataSource = table(codeRtn, "result.idetinfo");
            Controls.AddRange(new Control[] { lblBaseInfo, dgvInsuInfo, dgvIdInfo });
            btnOK.Click += (s, e) =>
            {
                // With no current row, for example an empty list, index 0 is recorded. If the
                // dialog is closed without OK, both indexes keep their default of 0.
                insuInfoIndex = dgvInsuInfo.CurrentRow == null ? 0 : dgvInsuInfo.CurrentRow.Index;
                idInfoIndex = dgvIdInfo.CurrentRow == null ? 0 : dgvIdInfo.CurrentRow.Index;
            };
        }

        private static DataTable table(JObject jo, string path)
        {
            string rows = JsonHelper.getDestValue(jo, path);
            // A missing path gives an empty table and not an exception, so a person without
            // identity rows still gets an empty grid.
            return rows == "" ? new DataTable() : JArray.Parse(rows).ToObject<DataTable>();
        }
    }
}
