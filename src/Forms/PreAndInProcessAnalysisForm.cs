/*
 * Shows the detail-audit violations returned by the center. The top grid lists one rule name per
 * row, in the order of output.result. The bottom grid shows the details of the rule at the
 * selected row's position. The caller decides whether to continue from the dialog result.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DordaVik.FormSetter;

namespace DordaVik.Forms
{
    /// <summary>
    /// 明细审核（3101 事前、3102 事中）结果：上为违反的规则（output.result），下为所选规则的违规明细；
    /// 确定继续，关闭中止
    /// </summary>
    public class PreAndInProcessAnalysisForm : PlainDialog
    {
        public DataGridView dgvVolaItem = new DataGridView();
        public DataGridView dgvVolaDetail = new DataGridView();
        private JArray rules;

        /// <param name="jo">中心 3101/3102 的返回值</param>
        public PreAndInProcessAnalysisForm(JObject jo) : base("医保明细审核")
        {
            ClientSize = new Size(900, 520);
            btnOK.Location = new Point(700, 480);
            btnClose.Location = new Point(790, 480);
            // A missing or non-array result becomes an empty list, so the form still opens with
            // empty grids.
            rules = (jo.SelectToken("output.result") as JArray) ?? new JArray();
            GridViewSetter setter = new GridViewSetter();
            setter.SetHeaderTextOfPAIPAVolaItem(dgvVolaItem);
            setter.SetHeaderTextOfPAIPAVolaDetailDtos(dgvVolaDetail);
            dgvVolaItem.SetBounds(10, 10, 880, 200);
            dgvVolaDetail.SetBounds(10, 220, 880, 250);
            foreach (DataGridView dgv in new[] { dgvVolaItem, dgvVolaDetail })
            {
                dgv.ReadOnly = true;
                dgv.AllowUserToAddRows = false;
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("rule_name");
            // Rows are added in the same order as rules, so a grid row index is also the rule
            // index that showDetail uses.
            foreach (JToken rule in rules) dt.Rows.Add((string)rule["rule_name"]);
            dgvVolaItem.DataSource = dt;
            // The detail grid is refreshed whenever the selected rule changes and once on load,
            // which shows the first rule's details at the start.
            dgvVolaItem.SelectionChanged += (s, e) => showDetail();
            Controls.AddRange(new Control[] { dgvVolaItem, dgvVolaDetail });
            Load += (s, e) => showDetail();
        }

        /// <summary>
        /// 所选规则的违规明细
        /// </summary>
        private void showDetail()
        {
            int i = dgvVolaItem.CurrentRow == null ? 0 : dgvVolaItem.CurrentRow.Index;
            // The bound check covers an empty rule list, where index 0 has no rule, and a rule
            // without a detail array also yields null.
            JArray details = i < rules.Count ? rules[i]["judge_result_detail_dtos"] as JArray : null;
            // A null detail list becomes an empty table, which clears the lower grid.
            dgvVolaDetail.DataSource = (details ?? new JArray()).ToObject<DataTable>();
        }
    }
}
