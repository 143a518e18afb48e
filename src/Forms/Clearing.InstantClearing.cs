/*
 * Queries clearing results from a central service, shows them in grids on the Clearing form and
 * offers a revoke action. The query button picks Query_2803_A or Query_2804_A by the radio group
 * index, and on success turns output.data into a DataTable bound to that query's own grid. The
 * revoke menu item needs the 2804_A grid to have been filled, so a 2804_A query must come first.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data;
using System.Windows.Forms;
using Sunny.UI;
using DordaVik.Helper;
using DordaVik.Model;

namespace DordaVik.Forms
{
    public partial class Clearing : Form
    {
        #region  2804_A 查询全量清算结果
        /// <summary>
        /// Returns 0 when JsonHelper.parseCenterReturnJson reports 0 for the reply and -1
        /// otherwise, with the reason in error; joRtn holds the raw reply either way.
        /// </summary>
        private int Query_2804_A(out JObject joRtn, out string error)
        {
            error = "";
            dynamic jodata = new JObject();

            jodata.clr_stas = "";       // 清算状态
            // Only the first character of the selected text is sent, so the text must not be
            // empty; btbQuery_Click checks this before calling.
            jodata.clr_type = cbb_ClrType.Text.Substring(0, 1);       // 清算类别
            jodata.clr_way = cbb_ClrWay.Text.Substring(0, 2);       // 清算方式
            jodata.clr_type_lv2 = "";      // 清算类别二级类型
            jodata.clr_optins = tb_Admdvs.Text;      //清算经办机构
            jodata.clr_ym = dt_DateYM.Value.ToString("yyyyMM");      //清算年月
            // Only the first page of up to 100 rows is requested.
            jodata.page_num = "1";      // 传入页码
            jodata.page_size = "100";      //传入每页数据量

            JObject joinput = new JObject();
            // The fields go under a "data" key before JsonHelper.setCenterInpar wraps them with
            // the 2804_A code.
            joinput.Add("data", jodata);

            string inputData = JsonHelper.setCenterInpar("2804_A", joinput.ToString());

            joRtn = invoker.invokeCenterService("2804_A", inputData);

            if (JsonHelper.parseCenterReturnJson(joRtn, out error) != 0)
            {
                return -1;
            }

            return 0;
        }
        #endregion

        private  void btbQuery_Click(object sender, EventArgs e)
        {
            string error = "";
            JObject joRtn = new JObject();

            // Index 1 runs the 2803_A query; any other index runs 2804_A after the empty-field
            // check.
            if (rbg_QueryType.SelectedIndex == 1)
            {
                if (Query_2803_A(out joRtn, out error) != 0)
                    MessageBox.Show("即时结算模式查询失败：" + error);
                else
                {
                    DataTable dtScan = (DataTable)joRtn["output"]["data"].ToObject(typeof(DataTable));
                    dgv_2803_A.DataSource = dtScan;
                    MessageBox.Show("即时结算模式查询成功");
                }
            }
            else
            {
                // Keeps Query_2804_A from calling Substring on empty combo text.
                if (string.IsNullOrEmpty(tb_Admdvs.Text) || string.IsNullOrEmpty(cbb_ClrType.Text) || string.IsNullOrEmpty(cbb_ClrWay.Text))
                {
                    MessageBox.Show("经办机构/清算类别/清算方式,不能为空！");
                    return;
                }

                if (Query_2804_A(out joRtn, out error) != 0)
                    MessageBox.Show("即时结算申请查询失败：" + error);
                else
                {
                    DataTable dtScan = (DataTable)joRtn["output"]["data"].ToObject(typeof(DataTable));
                    dgv_2804_A.DataSource = dtScan;
                    MessageBox.Show("即时结算申请查询成功");
                }
            }
        }

        private  void ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string error = "";
            JObject joRtn = new JObject();

            // A non-null source means a 2804_A query has succeeded on this form.
            if (dgv_2804_A.DataSource == null)
            {
                MessageBox.Show("请先查询即时结算申请记录！");
                return;
            }

            if (Revoke_2802_A(out joRtn, out error) != 0)
                MessageBox.Show("即时结算申报撤销失败：" + error);
            else
                MessageBox.Show("即时结算申报撤销成功");
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
