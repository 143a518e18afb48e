/*
 * Event handlers for a WinForms settlement and clearing form. Most query handlers build a SQL
 * string from the filter controls and wrap it as {"params":[{"sqlStr":...}],"code":...}. They send
 * it through InvokeHelper.invokeInsuService and bind result.data to a grid as a DataTable. Summary
 * rows from Btn_Query feed btnBatchCheck, which reconciles each row with the center through
 * service 3201 and writes the last request and reply to rtbCheckDetailLog; tsmHandCheck later
 * parses that log and sends it again. The remote-check, clearing and cancel menus delegate to
 * methods that take no row argument and report a non-zero return with the error text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Variables;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DordaVik.Forms
{
    public partial class Clearing : Form
    {
        #region  查询结算记录(已核对)
        /// <summary>
        /// Totals are signed by BillType (1 or -1 per the validity filter below), so amounts on
        /// bills of type -1 subtract from the sums rather than add.
        /// </summary>
        private void Btn_Query_Click(object sender, EventArgs e)
        {
            DataTable dtb = (DataTable)cbxInterface.DataSource;
            // SelectedIndex is -1 when nothing is chosen; the hospital filter then falls back to
            // Global.inf.hospitalDr instead of reading a table row.
            int currentRowIndex = cbxInterface.SelectedIndex;

            string sqlstr = "SELECT SUM(BillType*Sumamt) AS medfee_sumamt,count(*) AS fixmedins_setl_cnt,SUM(BillType*PersonCashPay) AS cash_payamt,  ";
            sqlstr += " SUM(billType*AccountPaySumamt) AS acct_pay,SUM(BillType*FundPaySumamt) AS fund_pay_sumamt ";
            // Each checked grouping option adds the same column to the select list and to the
            // GROUP BY list, so every non-aggregated output column is also grouped.
            string group = " Group By";
            if (cbgGroupSet.GetItemCheckState(0))
            {
                sqlstr += ",Interface_Dr";
                group += " Interface_Dr,";
            }
            if (this.cbgGroupSet.GetItemCheckState(1))
            {
                sqlstr += ",InsuranceType as insutype";
                group += " InsuranceType,";
            }
            if (this.cbgGroupSet.GetItemCheckState(2))
            {
                sqlstr += ",ClearingType as clr_type";
                group += " ClearingType,";
            }
            if (this.cbgGroupSet.GetItemCheckState(3))
            {
                sqlstr += ",ClearingOrgan as setl_optins";
                group += " ClearingOrgan,";
            }
            if (this.cbgGroupSet.GetItemCheckState(4))
            {
                sqlstr += ",BillType";
                group += " BillType,";
            }

            sqlstr += $" FROM BS_MedInsuSettlement WHERE Hospital_Dr={(currentRowIndex < 0 ? Global.inf.hospitalDr.ToString() : dtb.Rows[currentRowIndex]["HospitalDr"].ToString())}";
            sqlstr += $" and OccurTime>'{dpST.Text}'";
            sqlstr += $" and OccurTime<'{dpED.Text}'";
            // Indexing the combo's DataTable with currentRowIndex needs a selected row whenever
            // the combo shows text.
            if (cbxInterface.Text != "")
            {
                sqlstr += $" and Interface_Dr ={dtb.Rows[currentRowIndex]["ID"].ToString()}";
            }
            if (cbxInsuType.Text != "")
            {
                sqlstr += $" and InsuranceType ='{this.cbxInsuType.SelectedValue?.ToString()}'";
            }
            if (cbxClrType.Text != "")
            {
                sqlstr += $" and ClearingType ='{this.cbxClrType.SelectedValue?.ToString()}'";
            }
            if (tbSettlOption.Text != "")
            {
                sqlstr += $" and ClearingOrgan ='{this.tbSettlOption.Text.Replace("'", "''")}'";
            }
            if (cbxValid.SelectedIndex != 0)
            {
                // Index 0 applies no filter, index 1 keeps rows with ValidFlag 1 and BillType 1,
                // and any other index keeps rows with ValidFlag 0 and BillType -1.
                if (cbxValid.SelectedIndex == 1)
                    sqlstr += $" and ValidFlag =1 and BillType=1";
                else
                    sqlstr += $" and ValidFlag =0 and BillType=-1";
            }
            //为了不显示中心端异地清算
            if (Global.inf.interfaceDr == 1)
            {
                // Only the first four characters of InsuranceAreaCode are compared;
                // uiButton3_Click applies the inverse of this filter.
                sqlstr += " and (left(InsuranceAreaCode,4)='6101' or left(InsuranceAreaCode,4)='6199')";
            }

            //去掉冲正掉的记录
            sqlstr += $" AND ReversalFlag<>1 ";

            // With at least one grouping checked, the trailing comma is stripped, for example "
            // Group By InsuranceType," becomes " Group By InsuranceType"; with none checked the
            // clause becomes empty and the query returns one row of totals over all matching
            // records.
            group = group.EndsWith(",") ? group.Remove(group.Length - 1, 1) : "";
            sqlstr += group;

            // The finished request looks like {"params":[{"sqlStr":"SELECT
            // ..."}],"code":"09010061"}.
            JObject jo = new JObject();
            jo.Add("sqlStr", sqlstr);
            JArray ja = new JArray();
            ja.Add(jo);
            JObject jo2 = new JObject();
            jo2.Add("params", ja);
            jo2.Add("code", "09010061");

            InvokeHelper invoker = new InvokeHelper();
            JObject joRtn_sql = invoker.invokeInsuService(jo2.ToString(), "查询汇总结算信息");
            DataTable dt_sum = (DataTable)joRtn_sql["result"]["data"].ToObject(typeof(DataTable));
            dgvSettlSummary.DataSource = dt_sum;

            // The detail grid is cleared because its rows belonged to the previous summary.
            this.dgvHisSettlRec.DataSource = null;
        }
        private void dgvSettlSummary_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            string error;
            // A non-zero return from queryHisSettlementInfo means failure, and its error text is
            // shown as given.
            if (queryHisSettlementInfo(out error) != 0)
            {
                MessageBox.Show(error);
            }
        }
        #endregion

        #region 选中查询出来的总结算记录信息进行批量对账
        /// <summary>
        /// 选中的汇总行逐行与中心对总账；最后一笔发送的内容和中心的返回写入 rtbCheckDetailLog，供手工对账再次发送
        /// </summary>
        private void btnBatchCheck_Click(object sender, EventArgs e)
        {
            DataTable dtSum = (DataTable)dgvSettlSummary.DataSource;
            // Both the bound table and a current row are required, since the loop falls back to
            // CurrentRow when nothing is multi-selected.
            if (dtSum == null || dgvSettlSummary.CurrentRow == null)
            {
                MessageBox.Show("请先查询并选中要对账的汇总记录！");
                return;
            }
            string result = "";
            foreach (DataGridViewRow gridRow in dgvSettlSummary.SelectedRows.Count > 0 ? dgvSettlSummary.SelectedRows.Cast<DataGridViewRow>() : new[] { dgvSettlSummary.CurrentRow })
            {
                // The grid row's Index is used directly as the DataTable row position.
                DataRow row = dtSum.Rows[gridRow.Index];
                JObject data = new JObject();
                // These columns exist only if the matching grouping was checked in Btn_Query;
                // otherwise an empty string is sent for that field.
                data.Add("setl_optins", dtSum.Columns.Contains("setl_optins") ? row["setl_optins"].ToString() : "");
                data.Add("clr_type", dtSum.Columns.Contains("clr_type") ? row["clr_type"].ToString() : "");
                data.Add("insutype", dtSum.Columns.Contains("insutype") ? row["insutype"].ToString() : "");
                data.Add("stmt_begndate", dpST.Value.ToString("yyyy-MM-dd"));
                data.Add("stmt_enddate", dpED.Value.ToString("yyyy-MM-dd"));
                // The four aggregate aliases are always in Btn_Query's select list, so these
                // lookups do not depend on the grouping options.
                foreach (string name in new[] { "medfee_sumamt", "fund_pay_sumamt", "acct_pay", "fixmedins_setl_cnt" })
                    data.Add(name, row[name].ToString());
                JObject input = new JObject();
                input.Add("data", data);
                JObject joRtn = invoker.invokeCenterService("3201", JsonHelper.setCenterInpar("3201", input));
                string error;
                // On a successful call, error is overwritten with the outcome: "平" when stmt_rslt
                // is "0", otherwise "不平：" followed by stmt_rslt_dscr; on failure it keeps the
                // parser's message.
                if (JsonHelper.parseCenterRtnValue(joRtn, out error) == 0)
                    error = JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt") == "0" ? "平" : "不平：" + JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt_dscr");
                // One line per summary row builds up the text shown in the final message box.
                result += "清算机构" + data["setl_optins"] + " 险种" + data["insutype"] + " 清算类别" + data["clr_type"] + "：" + error + "\r\n";
                input.Add("output", joRtn["output"]);
                rtbCheckDetailLog.Text = input.ToString();
            }
            MessageBox.Show(result, "对账结果");
        }
        #endregion

        #region  中心端验证单条记录
        private void tsmHandCheck_Click(object sender, EventArgs e)
        {
            // The log text must be valid JSON, as JObject.Parse throws otherwise; the whole
            // object, including any edits made in the text box, is sent as the 3201 input.
            JObject joInpar = JObject.Parse(this.rtbCheckDetailLog.Text);
            InvokeHelper invkHelper = new InvokeHelper();
            JObject joRtn = invkHelper.invokeCenterService("3201", JsonHelper.setCenterInpar("3201", joInpar.ToString()));
            string error;
            // The result is read the same way as in btnBatchCheck, so a successful call shows
            // either "平" or "不平：" with the center's description.
            if (JsonHelper.parseCenterRtnValue(joRtn, out error) == 0)
                error = JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt") == "0" ? "平" : "不平：" + JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt_dscr");
            MessageBox.Show(error, "对账结果");
        }
        #endregion

        #region "已作废"查询20211013

        private void btnCancleClearing_Click(object sender, EventArgs e)
        {
            string error = "";
            DataTable dt = (DataTable)dgvClearingData.DataSource;
            // CurrentRow must exist; its index is then used as the row position in the bound
            // DataTable.
            int Rindex = dgvClearingData.CurrentRow.Index;//当前行
            string InsuBusinessID = dt.Rows[Rindex]["InsuBusinessID"].ToString();

            //撤销2801即时报销
            if (InsuBusinessID == "2801_A")
            {
                if (CancleClearing_2802_A(out error) != 0)
                    MessageBox.Show("撤销即时结算申报失败：" + error);
                else
                    MessageBox.Show("撤销即时结算申报成功");
            }
            //撤销其他
            else
            {
                if (CancleClearing_Single(out error) != 0)
                    MessageBox.Show("撤销清算失败：" + error);
                else
                    MessageBox.Show("撤销清算成功");
            }

        }
        private void tmsClearing_2_Click(object sender, EventArgs e)
        {
            string error = "";
            // Remote clearing runs only when interfaceDr is 1 and the other-place selector is on
            // index 1; every other combination runs ordinary clearing.
            if (Global.inf.interfaceDr == 1 && this.cbOtherPlaceFlag.SelectedIndex == 1){
                if (OthPlcClearing_Single(out error) != 0)
                {
                    MessageBox.Show("异地清算失败：" + error);

                }
                else
                {
                    MessageBox.Show("异地清算成功");

                }
            }
            else {
                if (Clearing_Single(out error) != 0)
                {
                    MessageBox.Show("清算失败：" + error);

                }
                else
                {
                    MessageBox.Show("清算成功");

                }
            }
           
        }

        private void btnAddMonth_Click(object sender, EventArgs e)
        {
            this.dpST_2.Value = this.dpST_2.Value.AddMonths(1);
            // The end date is derived from the new start: AddDays(1 - Day) moves to the 1st,
            // AddMonths(1) to the 1st of the next month, and AddMinutes(-1) to the last minute of
            // the start's month; a start on the 15th of a 30-day month gives an end on the 30th at
            // 23:59.
            this.dpED_2.Value = this.dpST_2.Value.AddDays(1 - this.dpST_2.Value.Day).AddMonths(1).AddMinutes(-1);
        }

        private void btnReduceMonth_Click(object sender, EventArgs e)
        {
            this.dpST_2.Value = this.dpST_2.Value.AddMonths(-1);
            // Same end-of-month derivation as btnAddMonth_Click, applied after stepping the start
            // back one month.
            this.dpED_2.Value = this.dpST_2.Value.AddDays(1 - this.dpST_2.Value.Day).AddMonths(1).AddMinutes(-1);
        }
        #endregion

        #region  异地结算对账
        /// <summary>
        /// Lists individual settlements of interface 1 whose area code prefix is neither of the two
        /// local prefixes, the inverse of the filter Btn_Query applies.
        /// </summary>
        private void uiButton3_Click(object sender, EventArgs e)
        {
            string sqlstr = "SELECT * ";
            sqlstr += $" FROM  BS_MedInsuSettlement WHERE Hospital_Dr={Global.inf.hospitalDr.ToString()}";
            sqlstr += $" and OccurTime>'{this.dpST_O.Text}'";
            sqlstr += $" and OccurTime<'{this.dpED_O.Text}'";
            sqlstr += $" and Interface_dr =1";
            sqlstr += $" and (left(InsuranceAreaCode,4)<>'6199' and left(InsuranceAreaCode,4)<>'6101')";
            if (cbxClrType_O.Text != "")
            {
                sqlstr += $" and ClearingType ='{this.cbxClrType_O.SelectedValue?.ToString()}'";
            }
            if (cbxValid_O.SelectedIndex != 0)
            {
                // In this filter, index 1 keeps ValidFlag 1 and any other non-zero index keeps
                // ValidFlag -1.
                if (cbxValid_O.SelectedIndex == 1)
                    sqlstr += $" and ValidFlag =1";
                else
                    sqlstr += $" and ValidFlag =-1";
            }
            //去掉冲正掉的记录
            sqlstr += $" and ReversalFlag<>1 ";

            JObject jo = new JObject();
            jo.Add("sqlStr", sqlstr);
            JArray ja = new JArray();
            ja.Add(jo);
            JObject jo2 = new JObject();
            jo2.Add("params", ja);
            jo2.Add("code", "09010059");

            InvokeHelper invoker = new InvokeHelper();
            JObject joRtn_sql = invoker.invokeInsuService(jo2.ToString(), "查询结算信息");
            // The data token is serialized back to text and deserialized into a DataTable, which
            // gives the same shape as ToObject in the other queries.
            DataTable dt = (DataTable)JsonConvert.DeserializeObject(joRtn_sql["result"]["data"].ToString(),typeof(DataTable));
            this.dgvOthCheck.DataSource = dt;
        }
        // 异地对账
        private void tsmOthPlcCheck_Click(object sender, EventArgs e)
        {
            string error = "";
            if (OthPlcCheck_Single(out error) != 0)
            {
                MessageBox.Show("对账失败：" + error);

            }
            else
            {
                MessageBox.Show("对账成功");

            }
        }
        private void uiSymbolButton2_Click(object sender, EventArgs e)
        {
            // Both ends of the range move forward by one day, keeping the same span.
            this.dpST_O.Value = this.dpST_O.Value.AddDays(1);
            this.dpED_O.Value = this.dpED_O.Value.AddDays(1);
        }

        //获取数组序列
        private ArrayList getIndexArray(string inputStr, string findStr)
        {
            // Collects the start positions of non-overlapping occurrences, for example "abab" with
            // "ab" yields 0 and 2, because the search resumes after each match.
            ArrayList indexArray = new ArrayList();
            int tIndex = 0;
            while (tIndex < inputStr.Length)
            {
                int index = inputStr.IndexOf(findStr, tIndex);
                if (index >= 0)
                {
                    indexArray.Add(index);
                    tIndex = index + findStr.Length;
                }
                else break;
            }
            return indexArray;
        }
        private void uiButton2_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)this.dgvOthCheck.DataSource;
            string error = "";
            int checkNum = 0;
            // Every row of the loaded table is checked in turn, and failures are logged without
            // stopping the loop.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Row i becomes the current cell before each call, because OthPlcCheck_Single
                // takes no row argument.
                this.dgvOthCheck.CurrentCell = this.dgvOthCheck.Rows[i].Cells[0];
                if (OthPlcCheck_Single(out error) != 0)
                {
                    string detailPre = "【当前人员】：";
                    // Each failure line starts with the 【当前人员】 marker so that it can be found and
                    // highlighted afterwards.
                    string detail = detailPre + dt.Rows[i]["PatientName"].ToString() + "，结算编号：" + dt.Rows[i]["SettlementID"].ToString()
                        + "，清算类别：" + dt.Rows[i]["ClearingType"].ToString() + "，就诊类别(1门诊2住院)：" + dt.Rows[i]["admType"].ToString();
                    this.rtbOthCheckResultRecord.AppendText(detail + ";对账失败：" + error + "\r\n");
                    // checkNum counts failures only, so zero means every row passed.
                    checkNum++;
                }
                else
                {
                }
            }
            if (checkNum == 0)
            {
                this.rtbOthCheckResultRecord.AppendText("当前所有人员对账成功！\r\n");
            }
            else
            {
                string findStr = "【当前人员】";
                // The search covers the whole log, so markers appended by earlier runs are
                // highlighted again as well.
                ArrayList ary = getIndexArray(this.rtbOthCheckResultRecord.Text, findStr);
                for (int i = 0; i < ary.Count; i++)
                {
                    int ind = (int)ary[i];
                    this.rtbOthCheckResultRecord.Select(ind, findStr.Length);
                    this.rtbOthCheckResultRecord.SelectionColor = Color.Red;
                    Font CurFont = this.rtbOthCheckResultRecord.SelectionFont;
                    // The new font keeps the current style and adds Bold.
                    Font newFont = new Font(CurFont, CurFont.Style | FontStyle.Bold);
                    this.rtbOthCheckResultRecord.SelectionFont = newFont;
                }
            }
            
        }
        #endregion

        #region 查询汇总清算信息
        private void btnQueryClrSum_Click(object sender, EventArgs e)
        {
            DataTable lstInter = (DataTable)this.cbInterface_2.DataSource;
            int i = this.cbInterface_2.SelectedIndex;
            // med_sumfee adds fund, account and cash payments, while fund_appy_sum adds fund and
            // account only; both are signed by Billtype like the other totals.
            string queryStr = " SELECT SUM(Billtype*Sumamt) AS medfee_sumamt, SUM(Billtype*(0.00+FundPaySumamt+AccountPaySumamt+PersonCashPay)) AS med_sumfee, ";
            queryStr += " SUM(billtype*PersonCashPay) AS cash_payamt,count(*) AS psntime, ";
            queryStr += " SUM(billtype*AccountPaySumamt) AS acct_pay, SUM(Billtype*(0.00+FundPaySumamt+AccountPaySumamt)) AS fund_appy_sum, ";
            queryStr += " ClearingType as clr_type,ClearingWay as clr_way,Interface_Dr,ClearingOrgan as clr_optins ";
            // Unlike Btn_Query there is no fallback here, so an interface must be selected or the
            // row lookup fails.
            queryStr += " FROM  BS_MedInsuSettlement WHERE Hospital_Dr=" + lstInter.Rows[i]["HospitalDr"].ToString();
            queryStr += " and OccurTime>'" + this.dpST_2.Text + "'";
            queryStr += " and OccurTime<'" + this.dpED_2.Text + "'";
            if (this.cbInterface_2.Text != "")
            {
                queryStr += " and Interface_dr =" + lstInter.Rows[i]["ID"].ToString();
            }
            if (this.cbInsutype_2.Text != "")
            {
                queryStr += " and InsuranceType ='" + this.cbInsutype_2.SelectedValue?.ToString() + "'";
            }
            if (this.cbClrType_2.Text != "")
            {
                queryStr += " and ClearingType ='" + this.cbClrType_2.SelectedValue?.ToString() + "'";
            }
            if (this.tbSettlOption_2.Text != "")
            {
                queryStr += " and ClearingOrgan ='" + this.tbSettlOption_2.Text.Replace("'", "''") + "'";
            }
            if (this.cbClrWay_2.Text != "")
            {
                queryStr += " and ClearingWay ='" + this.cbClrWay_2.SelectedValue?.ToString() + "'";
            }
            if (this.cbValid_2.SelectedIndex != 0)
            {
                if (this.cbValid_2.SelectedIndex == 1)
                {
                    queryStr += " and ValidFlag =1";
                }
                else
                    queryStr += " and ValidFlag =-1";
            }
            queryStr += " and ReversalFlag<>1 ";
            queryStr += " AND ReversalFlag<>1 ";
            // Grouping is fixed to the four non-aggregated columns in the select list, so the
            // result has one row per interface, clearing type, way and organ.
            queryStr += " Group By Interface_Dr,ClearingType,ClearingWay,ClearingOrgan";

            JObject jo = new JObject();
            jo.Add("sqlStr", queryStr);
            JArray ja = new JArray();
            ja.Add(jo);
            JObject jo2 = new JObject();
            jo2.Add("params", ja);
            jo2.Add("code", "09010068");

            InvokeHelper invoker = new InvokeHelper();
            JObject joRtn_sql = invoker.invokeInsuService(jo2.ToString(), "查询汇总结算信息(清算)");
            DataTable dt_sum = (DataTable)joRtn_sql["result"]["data"].ToObject(typeof(DataTable));
            this.dgvClearingSum.DataSource = dt_sum;
        }
        #endregion
        #region 查询清算信息
        private void btnQueryClearing_Click(object sender, EventArgs e)
        {
            DataTable lstInter = (DataTable)this.cbInterface_3.DataSource;
            int i = this.cbInterface_3.SelectedIndex;
            // Reads stored clearing records for the selected interface's hospital and ID, so an
            // interface must be selected.
            string queryStr = "SELECT * from BS_MedInsuClearingRecord where Hosp_Dr=" + lstInter.Rows[i]["HospitalDr"].ToString();
            queryStr += " and interface_Dr =" + lstInter.Rows[i]["ID"].ToString();
            // Option 0 filters by occurrence time over whole days; any other option keeps records
            // whose Begndate and Enddate both fall within the chosen range.
            if (this.rbgTimeWay.SelectedIndex == 0)
            {
                queryStr += " and OccurTime>'" + this.dpST_3.Value.ToString("yyyy-MM-dd 00:00:00") + "'";
                queryStr += " and OccurTime<'" + this.dpED_3.Value.ToString("yyyy-MM-dd 23:59:59") + "'";
            }
            else
            {
                queryStr += " and Begndate>='" + this.dpST_3.Value.ToString("yyyy-MM-dd 00:00:00") + "'";
                queryStr += " and Enddate<='" + this.dpED_3.Value.ToString("yyyy-MM-dd 23:59:59") + "'";
            }
            // Index 1 keeps ValidFlag 1, other non-zero indexes keep ValidFlag -1, and index 0
            // applies no filter.
            if (this.cbValid_3.SelectedIndex != 0)
            {
                if (this.cbValid_3.SelectedIndex == 1)
                {
                    queryStr += " and ValidFlag =1";
                }
                else
                    queryStr += " and ValidFlag =-1";
            }
            JObject jo = new JObject();
            jo.Add("sqlStr", queryStr);
            JArray ja = new JArray();
            ja.Add(jo);
            JObject jo2 = new JObject();
            jo2.Add("params", ja);
            jo2.Add("code", "09010069");

            InvokeHelper invoker = new InvokeHelper();
            JObject joRtn_sql = invoker.invokeInsuService(jo2.ToString(), "查询清算信息");
            DataTable dt_DG = (DataTable)joRtn_sql["result"]["data"].ToObject(typeof(DataTable));
            this.dgvClearingData.DataSource = dt_DG;
        }

        private void btnClose_3_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        private void cmsClearing_Opening(object sender, CancelEventArgs e)
        {

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region  2801_A 医药机构勾取2804_A返回的  就诊处方信息 确认进行即时结算
        private void tms_Clearing2801A_Click(object sender, EventArgs e)
        {
            string error = "";
            // Clearing_2801_A carries out the instant settlement; a non-zero return shows its
            // error text.
            if (Clearing_2801_A(out error) != 0)
            {
                MessageBox.Show("即时结算失败：" + error);

            }
            else
            {
                MessageBox.Show("即时结算成功");

            }
        }
        #endregion

        #region 查询就诊处方信息(医保编码存放在9999上)
        private void rbg_QueryType_ValueChanged(object sender, int index, string text)
        {

            // Query type 0 shows the first tab page and any other type shows the second.
            if (index == 0)
            {
                this.tbQueryData.SelectedIndex = 0;

            }
            else
            {
                this.tbQueryData.SelectedIndex = 1;

            }
        }

        private int Revoke_2802_A(out JObject joRtn, out string error)
        {
            error = "";
            joRtn = null;
            // With no data loaded, the message is shown here and -1 is returned with error still
            // empty.
            if (this.dgv_2804_A.DataSource == null)
            {
                MessageBox.Show("请先查询该患者就诊处方信息！");
                return -1;
            }
            DataTable dt = (DataTable)this.dgv_2804_A.DataSource;
            int Rindex = this.dgv_2804_A.CurrentRow.Index;//当前行

            dynamic jodata = new JObject();
            // Only clr_appy_evt_id from the current row is sent, as data.clr_appy_evt_id in the
            // 2802_A request.
            jodata.clr_appy_evt_id = dt.Rows[Rindex]["clr_appy_evt_id"].ToString();

            dynamic jo = new JObject();
            jo.data = jodata;
            string inParam = JsonHelper.setCenterInpar("2802_A", jo.ToString());
            joRtn = invoker.invokeCenterService("2802_A", inParam);
 
            // On failure, joRtn still holds the center's reply so the caller can inspect it along
            // with error.
            if (JsonHelper.parseCenterReturnJson(joRtn, out error) != 0)
            {
                return -1;
            }
            
            return 0;
        }
        private int Query_2803_A(out JObject joRtn, out string error)
        {
            error = "";

            dynamic jodata = new JObject();
            jodata.admdvs = this.tb_Admdvs.Text;
            // The month picker is sent as year and month only, for example "202401" style yyyyMM
            // text, with admdvs taken as typed.
            jodata.clr_ym = this.dt_DateYM.Value.ToString("yyyyMM");

            dynamic jo = new JObject();
            jo.data = jodata;
            string inParam = JsonHelper.setCenterInpar("2803_A", jo.ToString());
            // joRtn is assigned on every path, so callers receive the raw reply whether parsing
            // succeeds or not.
            joRtn = invoker.invokeCenterService("2803_A", inParam);
            if (JsonHelper.parseCenterReturnJson(joRtn, out error) != 0)
            {
                return -1;
            }
            
            return 0;
        }
        #endregion
    }
}
