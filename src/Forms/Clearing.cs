/*
 * Runs the medical-insurance clearing query form: the constructor fills the filter combo boxes and
 * date pickers and sets grid headers. Clearing_2801_A takes the current row of the clearing
 * summary grid and sends it to the centre service as a 2801_A request. If the centre accepts, it
 * stores a record of the application through the insurance service. It returns 0 only when both
 * calls succeed, and it reads the shared Global.inf and Global.pat state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Sunny.UI;
using System.Data;
using DordaVik.Helper;
using Newtonsoft.Json.Linq;
using DordaVik.Variables;

namespace DordaVik.Forms
{
    /// <summary>
    /// 结算查询
    /// </summary>
    public partial class Clearing : Form
    {
        public Clearing()
        {
            InitializeComponent();

            // 本院接口
            DataTable dtInterface = new DataTable();
            // The table has one row, holding the current interface's ID, hospital and interface
            // code.
            dtInterface.Columns.Add("ID");
            dtInterface.Columns.Add("HospitalDr");
            dtInterface.Columns.Add("InterfaceID");
            dtInterface.Rows.Add(Global.inf.interfaceDr, Global.inf.hospitalDr, Global.inf.interfaceID);
            cbxInterface.DataSource = dtInterface;
            // Separate copies keep the three combo boxes from sharing one binding position, so a
            // selection in one does not move the others.
            cbInterface_2.DataSource = dtInterface.Copy();
            cbInterface_3.DataSource = dtInterface.Copy();

            // Each combo box gets the result of its own codeTable call, whose first row is blank
            // and means no filter.
            cbxInsuType.DataSource = codeTable("insutype");
            cbInsutype_2.DataSource = codeTable("insutype");
            cbxClrType.DataSource = codeTable("clr_type");
            cbClrType_2.DataSource = codeTable("clr_type");
            cbxClrType_O.DataSource = codeTable("clr_type");
            cbClrWay_2.DataSource = codeTable("clr_way");
            // These two lists hold plain "Code Name" strings and have no blank first entry.
            cbb_ClrType.Items.AddRange(DordaVik.Common.CodeLists.Table("clr_type").Select().Select(r => r["Code"] + " " + r["Name"]).ToArray());
            cbb_ClrWay.Items.AddRange(DordaVik.Common.CodeLists.Table("clr_way").Select().Select(r => r["Code"] + " " + r["Name"]).ToArray());

            // Index 0 is selected so each validity and other-place filter starts on its first
            // item.
            cbxValid.SelectedIndex = 0;
            cbValid_2.SelectedIndex = 0;
            cbValid_3.SelectedIndex = 0;
            cbxValid_O.SelectedIndex = 0;
            cbOtherPlaceFlag.SelectedIndex = 0;

            DateTime today = DateTime.Today;
            dpST.Value = today;
            // The first tab covers the whole of today, from 00:00:00 to 23:59:59.
            dpED.Value = today.AddDays(1).AddSeconds(-1);
            // The month tab starts on the first of the month: if today is the 17th, AddDays(-16)
            // gives day 1, and the end is the first of next month minus one minute.
            dpST_2.Value = today.AddDays(1 - today.Day);
            dpED_2.Value = dpST_2.Value.AddMonths(1).AddMinutes(-1);
            dpST_3.Value = today;
            dpED_3.Value = today;
            dpST_O.Value = today;
            dpED_O.Value = today.AddDays(1).AddSeconds(-1);
            dt_DateYM.Value = today;

            DordaVik.FormSetter.GridViewSetter setter = new DordaVik.FormSetter.GridViewSetter();
            setter.SetHeaderTextOfCheck(dgvSettlSummary);
            setter.SetHeaderTextOfHisSettlRec(dgvHisSettlRec);
            setter.SetHeaderTextOfClearing(dgvClearingSum);
            setter.SetHeaderTextOfClearingData(dgvClearingData);
            setter.SetHeaderTextOfOthPlcCheck(dgvOthCheck);
            setter.SetHeaderTextOfQueryClearApply(dgv_2804_A);
            setter.SetHeaderTextOfClearMode(dgv_2803_A);
        }

        /// <summary>
        /// 国家医保编码列表（Code、Name），首行为空表示不限
        /// </summary>
        private static DataTable codeTable(string name)
        {
            // A blank Code/Name row is inserted at index 0 of the table returned for the given
            // code list.
            DataTable dt = DordaVik.Common.CodeLists.Table(name);
            DataRow any = dt.NewRow();
            any.ItemArray = new object[] { "", "" };
            dt.Rows.InsertAt(any, 0);
            return dt;
        }

        /// <summary>
        /// 1.2.2.1.2.1 结算信息及分项金额信息查询
        /// </summary>
        /// <param name="error">错误返回值</param>
        /// <returns>成功0 否则 -1</returns>
        private int Clearing_2801_A(out string error)
        {
            error = "";
            // The grid's DataSource must be a DataTable and a row must be current, or these casts
            // and lookups throw.
            DataTable data = (DataTable)dgvClearingSum.DataSource;
            int i = dgvClearingSum.CurrentRow.Index;
            dynamic data4center = new JObject();
            // The row's clearing institution is stored in Global.pat before the request is built.
            Global.pat.insuplc_admdvs = data.Rows[i]["clr_optins"].ToString();
            // For institution "610000" the request sends clr_type "9909" instead of the row's
            // value, while the stored record at step 119 keeps the row's own clr_type.
            if (data.Rows[i]["clr_optins"].ToString() == "610000")
                data4center.clr_type = "9909";
            else
                data4center.clr_type = data.Rows[i]["clr_type"].ToString();
            data4center.clr_way = data.Rows[i]["clr_way"].ToString();
            data4center.clr_type_lv2 = "";
            // The dates and the settlement month (yyyyMM) come from the month tab's pickers, not
            // from the grid row.
            data4center.begndate = dpST_2.Value.ToString("yyyy-MM-dd");
            data4center.enddate = dpED_2.Value.ToString("yyyy-MM-dd");
            data4center.clr_optins = data.Rows[i]["clr_optins"].ToString();
            data4center.setlym = dpST_2.Value.ToString("yyyyMM");
            data4center.psntime = data.Rows[i]["psntime"].ToString();
            data4center.medfee_sumamt = data.Rows[i]["medfee_sumamt"].ToString();
            data4center.med_sumfee = data.Rows[i]["med_sumfee"].ToString();
            data4center.fund_appy_sum = data.Rows[i]["fund_appy_sum"].ToString();
            JObject joData = new JObject();
            joData.Add("data", data4center);
            string strInpar = JsonHelper.setCenterInpar("2801_A", joData.ToString());

            JObject joRtn = invoker.invokeCenterService("2801_A", strInpar);
            // A nonzero parse result stops the method with error filled, and no local record is
            // written.
            if (JsonHelper.parseCenterReturnJson(joRtn, out error) != 0)
                return -1;
            JObject record = new JObject();
            record.Add("HospitalDr", Global.inf.hospitalDr);
            record.Add("InterfaceDr", Global.inf.interfaceDr);
            // The application event ID is read from output.result.clr_appy_evt_id of the centre's
            // reply.
            record.Add("ApplyID", JsonHelper.getDestValue(joRtn, "output.result.clr_appy_evt_id"));
            record.Add("OccurTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            record.Add("ClrWay", data.Rows[i]["clr_way"].ToString());
            record.Add("ClrType", data.Rows[i]["clr_type"].ToString());
            record.Add("ClearYearMonth", dpST_2.Value.ToString("yyyyMM"));
            record.Add("PersonTime", data.Rows[i]["psntime"].ToString());
            record.Add("Sumamt", data.Rows[i]["medfee_sumamt"].ToString());
            record.Add("MedAcceptSumamt", data.Rows[i]["med_sumfee"].ToString());
            record.Add("FundPay", data.Rows[i]["fund_appy_sum"].ToString());
            record.Add("CashPay", data.Rows[i]["cash_payamt"].ToString());
            record.Add("AccountPay", data.Rows[i]["acct_pay"].ToString());
            // The stored range widens both picker dates to full-day bounds.
            record.Add("Begndate", dpST_2.Value.ToString("yyyy-MM-dd 00:00:00"));
            record.Add("Enddate", dpED_2.Value.ToString("yyyy-MM-dd 23:59:59"));
            record.Add("OthPlcFlag", 0);
            record.Add("ValidFlag", 1);
            record.Add("Operator", "0");
            record.Add("InsuBusinessID", "2801_A");

            // The insert request wraps the single record in a params array, and the code value
            // selects the service.
            JArray JArr = new JArray();
            JArr.Add(record);
            JObject inpar = new JObject();
            inpar.Add("params", JArr);
            inpar.Add("updateUserID", "0");
            inpar.Add("HospitalDr", Global.inf.hospitalDr);
            inpar.Add("InterfaceDr", Global.inf.interfaceDr);
            inpar.Add("code", "09010067");
            // A fresh InvokeHelper is assigned to the invoker field before the second call.
            invoker = new InvokeHelper();
            joRtn = invoker.invokeInsuService(inpar.ToString(), "插入即时结算(2801_A)记录");
            // 0 is returned only after both the centre request and the insert have parsed as
            // successful.
            if (JsonHelper.parseIrisRtnValue(joRtn, out error) != 0)
                return -1;
            return 0;
        }
    }

}
