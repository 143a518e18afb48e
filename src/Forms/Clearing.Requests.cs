/*
 * Backs the clearing screen: settlement records are read from the platform through one generic SQL
 * call, and clearing applications, withdrawals and remote detail checks are sent to the center.
 * After a successful center call, applications and withdrawals are also written back to the
 * platform. Each method reads the current row of a specific grid, so that grid must have a current
 * row before the call. Each method returns 0 on success and fills error on failure. The clearing
 * and check methods set the shared Global.pat.insuplc_admdvs from the row before calling the
 * center, and the field keeps that value afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik.Forms
{
    public partial class Clearing
    {
        /// <summary>
        /// 执行平台 SQL 查询（09010059），sqlParams 中的值作参数
        /// </summary>
        private int querySql(string sql, JObject sqlParams, out DataTable dt, out string error)
        {
            // The output table is set to null first, so a failed call hands back null and not
            // stale data.
            dt = null;
            JObject param = new JObject();
            param.Add("sqlStr", sql);
            param.Add("sqlParams", sqlParams);
            JObject jo = new JObject();
            jo.Add("code", "09010059");
            // The SQL text and its named values travel as separate fields of a one-element params
            // array, so filter values are never spliced into the SQL string.
            jo.Add("params", new JArray(param));
            JObject joRtn = invoker.invokeInsuService(jo.ToString(), "查询结算信息");
            // On a platform error, the parser fills error and the method returns -1 without
            // reading result.
            if (JsonHelper.parseIrisRtnValue(joRtn, out error) != 0) return -1;
            // result.data is a row array that becomes a DataTable with whatever columns the query
            // returned.
            dt = (DataTable)joRtn["result"]["data"].ToObject(typeof(DataTable));
            return 0;
        }

        /// <summary>
        /// 汇总行背后的结算记录：汇总查询的条件，加上该行的分组值
        /// </summary>
        private int queryHisSettlementInfo(out string error)
        {
            DataTable dtSum = (DataTable)dgvSettlSummary.DataSource;
            // The grid's current row index addresses the bound table directly, so a summary row
            // must be selected.
            DataRow row = dtSum.Rows[dgvSettlSummary.CurrentRow.Index];
            DataTable dtb = (DataTable)cbxInterface.DataSource;
            JObject values = new JObject();
            // With no interface selected, the hospital comes from the global interface settings;
            // otherwise it comes from the selected interface row.
            values.Add("HospitalDr", cbxInterface.SelectedIndex < 0 ? Global.inf.hospitalDr.ToString() : dtb.Rows[cbxInterface.SelectedIndex]["HospitalDr"].ToString());
            values.Add("ST", dpST.Text);
            values.Add("ED", dpED.Text);
            // An empty combo text gives an empty Interface_Dr, and the loop below then adds no
            // interface filter unless the summary row supplies one.
            values.Add("Interface_Dr", cbxInterface.Text != "" ? dtb.Rows[cbxInterface.SelectedIndex]["ID"].ToString() : "");
            values.Add("insutype", cbxInsuType.Text != "" ? cbxInsuType.SelectedValue?.ToString() : "");
            values.Add("clr_type", cbxClrType.Text != "" ? cbxClrType.SelectedValue?.ToString() : "");
            values.Add("setl_optins", tbSettlOption.Text);
            string sql = "SELECT * FROM BS_MedInsuSettlement WHERE Hospital_Dr=@HospitalDr and OccurTime>@ST and OccurTime<@ED AND ReversalFlag<>1";
            // Each pair is a parameter name and its settlement column. When the summary table has
            // that column, the row's group value replaces the combo value. A non-empty value then
            // adds an equality filter. For example, a summary grouped by insutype adds " and
            // InsuranceType=@insutype" with the row's value. BillType has no combo value, so it is
            // filtered only when the summary has a BillType column; otherwise values has no such
            // key and the indexer returns null.
            string[][] groups = { new[] { "Interface_Dr", "Interface_Dr" }, new[] { "insutype", "InsuranceType" }, new[] { "clr_type", "ClearingType" }, new[] { "setl_optins", "ClearingOrgan" }, new[] { "BillType", "BillType" } };
            foreach (string[] g in groups)
            {
                if (dtSum.Columns.Contains(g[0])) values[g[0]] = row[g[0]].ToString();
                if (values[g[0]] != null && (string)values[g[0]] != "") sql += " and " + g[1] + "=@" + g[0];
            }
            // Index 1 keeps valid normal bills, index 2 keeps invalid reversal bills, and any
            // other index adds no validity filter.
            if (cbxValid.SelectedIndex == 1)
                sql += " and ValidFlag =1 and BillType=1";
            else if (cbxValid.SelectedIndex == 2)
                sql += " and ValidFlag =0 and BillType=-1";
            // For interface 1, results are also limited to area codes whose first four characters
            // are one of the two listed prefixes.
            if (Global.inf.interfaceDr == 1)
                sql += " and (left(InsuranceAreaCode,4)='6101' or left(InsuranceAreaCode,4)='6199')";
            DataTable dt;
            // On failure the record grid keeps its previous contents.
            if (querySql(sql, values, out dt, out error) != 0) return -1;
            dgvHisSettlRec.DataSource = dt;
            return 0;
        }

        #region 清算申请(3203)及撤销(3204、2802_A)
        private int Clearing_Single(out string error)
        {
            // Flag 0 marks a local clearing record, and 1 below marks a remote one.
            return applyClearing(0, out error);
        }

        private int OthPlcClearing_Single(out string error)
        {
            return applyClearing(1, out error);
        }

        /// <summary>
        /// 选中的汇总清算行向中心申请清算，成功后在平台记清算记录（OthPlcFlag 1 为异地）
        /// </summary>
        private int applyClearing(int othPlcFlag, out string error)
        {
            DataTable data = (DataTable)dgvClearingSum.DataSource;
            DataRow row = data.Rows[dgvClearingSum.CurrentRow.Index];
            // The clearing institution of the row becomes the shared insured-place value before
            // the center call.
            Global.pat.insuplc_admdvs = row["clr_optins"].ToString();
            JObject data4center = new JObject();
            // These summary columns go to the center under the same names, each as a string.
            foreach (string name in new[] { "clr_type", "clr_way", "clr_optins", "psntime", "medfee_sumamt", "med_sumfee", "fund_appy_sum", "cash_payamt", "acct_pay" })
                data4center.Add(name, row[name].ToString());
            data4center.Add("begndate", dpST_2.Value.ToString("yyyy-MM-dd"));
            data4center.Add("enddate", dpED_2.Value.ToString("yyyy-MM-dd"));
            // The settlement month comes only from the start date, so a range that crosses a month
            // boundary is filed under the start month.
            data4center.Add("setlym", dpST_2.Value.ToString("yyyyMM"));
            JObject input = new JObject();
            input.Add("data", data4center);
            JObject joRtn = invoker.invokeCenterService("3203", JsonHelper.setCenterInpar("3203", input));
            // Nothing is saved on the platform unless the center accepts the application.
            if (JsonHelper.parseCenterRtnValue(joRtn, out error) != 0) return -1;

            JObject record = new JObject();
            record.Add("HospitalDr", Global.inf.hospitalDr);
            record.Add("InterfaceDr", Global.inf.interfaceDr);
            // The center's application event id becomes ApplyID, which withdrawClearing later
            // sends back to cancel the application.
            record.Add("ApplyID", JsonHelper.getDestValue(joRtn, "output.result.clr_appy_evt_id"));
            record.Add("OccurTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            record.Add("ClrWay", row["clr_way"].ToString());
            record.Add("ClrType", row["clr_type"].ToString());
            record.Add("ClearYearMonth", dpST_2.Value.ToString("yyyyMM"));
            record.Add("PersonTime", row["psntime"].ToString());
            record.Add("Sumamt", row["medfee_sumamt"].ToString());
            record.Add("MedAcceptSumamt", row["med_sumfee"].ToString());
            record.Add("FundPay", row["fund_appy_sum"].ToString());
            record.Add("CashPay", row["cash_payamt"].ToString());
            record.Add("AccountPay", row["acct_pay"].ToString());
            // The platform record widens the dates the center received to whole days, from
            // midnight at the start to the last second of the end date.
            record.Add("Begndate", dpST_2.Value.ToString("yyyy-MM-dd 00:00:00"));
            record.Add("Enddate", dpED_2.Value.ToString("yyyy-MM-dd 23:59:59"));
            record.Add("OthPlcFlag", othPlcFlag);
            record.Add("ValidFlag", 1);
            record.Add("Operator", Global.user.ID);
            record.Add("InsuBusinessID", "3203");
            // If this save fails, the center application already exists and the error comes from
            // the platform.
            return saveClearingRecord(record, "插入清算(3203)记录", out error);
        }

        private int CancleClearing_Single(out string error)
        {
            // 3204 and 2802_A share one withdrawal flow and differ only in the center function
            // number.
            return withdrawClearing("3204", out error);
        }

        private int CancleClearing_2802_A(out string error)
        {
            return withdrawClearing("2802_A", out error);
        }

        /// <summary>
        /// 撤销选中清算记录的申请，成功后平台的该记录置为无效（ValidFlag -1）
        /// </summary>
        private int withdrawClearing(string funNO, out string error)
        {
            DataTable dt = (DataTable)dgvClearingData.DataSource;
            DataRow row = dt.Rows[dgvClearingData.CurrentRow.Index];
            JObject data = new JObject();
            // The center needs only the application event id that was stored when the clearing was
            // applied.
            data.Add("clr_appy_evt_id", row["ApplyID"].ToString());
            JObject input = new JObject();
            input.Add("data", data);
            JObject joRtn = invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, input));
            if (JsonHelper.parseCenterRtnValue(joRtn, out error) != 0) return -1;
            // Every column of the selected row is copied as-is into the record, so the saved
            // record keeps all stored values except ValidFlag.
            JObject record = JObject.FromObject(dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]));
            record["ValidFlag"] = -1;
            return saveClearingRecord(record, "撤销清算(" + funNO + ")记录", out error);
        }

        /// <summary>
        /// 平台保存清算记录（09010067，同一 ApplyID 的记录被替换）
        /// </summary>
        private int saveClearingRecord(JObject record, string desc, out string error)
        {
            JObject inpar = new JObject();
            inpar.Add("params", new JArray(record));
            inpar.Add("code", "09010067");
            // The parser's return code is passed through unchanged, not mapped to -1.
            return JsonHelper.parseIrisRtnValue(invoker.invokeInsuService(inpar.ToString(), desc), out error);
        }
        #endregion

        #region 异地对明细账(3202)
        /// <summary>
        /// 当前异地结算记录与中心的该笔结算核对
        /// </summary>
        private int OthPlcCheck_Single(out string error)
        {
            DataTable dt = (DataTable)dgvOthCheck.DataSource;
            DataRow row = dt.Rows[dgvOthCheck.CurrentRow.Index];
            JObject data = new JObject();
            data.Add("setl_id", row["SettlementID"].ToString());
            data.Add("mdtrt_id", row["MdtrtID"].ToString());
            data.Add("psn_no", row["PersonnelNO"].ToString());
            data.Add("medfee_sumamt", row["Sumamt"].ToString());
            data.Add("fund_pay_sumamt", row["FundPaySumamt"].ToString());
            data.Add("acct_pay", row["AccountPaySumamt"].ToString());
            data.Add("vali_flag", row["ValidFlag"].ToString());
            // A BillType of -1 is sent as a refund settlement ("1"); every other bill type is sent
            // as "0".
            data.Add("refd_setl_flag", row["BillType"].ToString() == "-1" ? "1" : "0");
            // The row's insurance area code becomes the shared insured-place value for this center
            // call.
            Global.pat.insuplc_admdvs = row["InsuranceAreaCode"].ToString();
            JObject input = new JObject();
            input.Add("data", data);
            JObject joRtn = invoker.invokeCenterService("3202", JsonHelper.setCenterInpar("3202", input));
            if (JsonHelper.parseCenterRtnValue(joRtn, out error) != 0) return -1;
            // A successful call still fails the check unless the statement result is "0"; any
            // other result returns -1 with the center's description as the error.
            if (JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt") == "0") return 0;
            error = JsonHelper.getDestValue(joRtn, "output.stmtinfo.stmt_rslt_dscr");
            return -1;
        }
        #endregion
    }
}
