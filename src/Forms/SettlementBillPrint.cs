/*
 * Finds the hospital's valid settlements on the platform and prints the bill for the chosen one. A
 * search calls query, which fills the grid. Print then asks the center for the bill PDF and sends
 * it to the system printer. The admID constructor searches at once, so btnPrint_Click can run
 * without the form being shown. UpdateMedInsuUploadData is a separate entry point that refreshes a
 * platform settlement from the center's query.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using DordaVik.Business;
using DordaVik.FormSetter;
using DordaVik.Helper;
using DordaVik.Variables;

namespace DordaVik.Forms
{
    /// <summary>
    /// 结算单打印：按就诊号、姓名或结算编号查平台的有效结算（新的在前），打印当前行结算的结算单；
    /// 取得结算单后返回 OK，关闭返回 Cancel
    /// </summary>
    public class SettlementBillPrint : PlainDialog
    {
        public TextBox tbSearch = new TextBox();
        public Button btnFind = new Button { Text = "查询" };
        public DataGridView dgvSettlRecord = new DataGridView();
        private MIIrisServices mIS = new MIIrisServices();
        private InvokeHelper invoker = new InvokeHelper();

        public SettlementBillPrint() : base("结算单打印")
        {
            ClientSize = new Size(900, 520);
            btnOK.Text = "打印";
            // With DialogResult None, the dialog stays open after a failed fetch; only a fetched
            // bill sets OK.
            btnOK.DialogResult = DialogResult.None;
            btnOK.Location = new Point(700, 480);
            btnOK.Click += btnPrint_Click;
            btnClose.Location = new Point(790, 480);
            Controls.Add(new Label { Text = "就诊号/姓名/结算编号", Bounds = new Rectangle(10, 13, 150, 24) });
            tbSearch.SetBounds(170, 10, 250, 24);
            btnFind.SetBounds(430, 9, 80, 26);
            btnFind.Click += (s, e) =>
            {
                // A count of 0 means no rows; a failed query returns -1 and has already shown its
                // own message, so this one is not repeated.
                if (query("(AdmID = @key OR PatientName = @key OR SettlementID = @key)", tbSearch.Text.Trim()) == 0)
                    MessageBox.Show("未查询到结算信息");
            };
            // Enter runs the search in place of the base dialog's OK.
            AcceptButton = btnFind;
            new GridViewSetter().SetHeaderTextOfSettlList(dgvSettlRecord);
            dgvSettlRecord.SetBounds(10, 45, 880, 425);
            dgvSettlRecord.ReadOnly = true;
            dgvSettlRecord.AllowUserToAddRows = false;
            dgvSettlRecord.MultiSelect = false;
            dgvSettlRecord.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Controls.AddRange(new Control[] { tbSearch, btnFind, dgvSettlRecord });
            // 不显示窗体（AgentFun 直接打印）时，表格也要有行和当前行
            dgvSettlRecord.BindingContext = BindingContext;
        }

        /// <param name="insuAdmObj">admID：列出该就诊的结算，当前行为最新的一笔</param>
        public SettlementBillPrint(JObject insuAdmObj) : this()
        {
            tbSearch.Text = JsonHelper.getDestValue(insuAdmObj, "admID");
            // Results are ordered newest first, so the current row is the latest settlement of
            // that visit.
            query("AdmID = @key", tbSearch.Text);
        }

        /// <summary>
        /// 平台上本院本接口符合条件（@key 为查询值）的有效结算单，新的在前；返回行数，查询失败时提示并返回 -1
        /// </summary>
        private int query(string where, string key)
        {
            JObject sqlParams = new JObject();
            sqlParams.Add("key", key);
            sqlParams.Add("HospitalDr", Global.inf.hospitalDr);
            sqlParams.Add("InterfaceDr", Global.inf.interfaceDr);
            JObject joSql = new JObject();
            // The condition text is joined into the SQL, while the search value itself is passed
            // only as @key.
            joSql.Add("sqlStr", "SELECT * FROM BS_MedInsuSettlement WHERE BillType = 1 AND ValidFlag = 1"
                + " AND Hospital_Dr = @HospitalDr AND Interface_Dr = @InterfaceDr AND " + where + " ORDER BY SettlementTime DESC");
            joSql.Add("sqlParams", sqlParams);
            JObject joRtn = mIS.QuerySettlementInfo(joSql);
            string errMsg;
            if (JsonHelper.parseIrisRtnValue(joRtn, out errMsg) != 0)
            {
                MessageBox.Show("查询结算信息失败：" + errMsg);
                return -1;
            }
            DataTable dt = joRtn["result"]["data"].ToObject<DataTable>();
            dgvSettlRecord.DataSource = dt;
            // The row count doubles as the result, so 0 and -1 can be told apart.
            return dt.Rows.Count;
        }

        /// <summary>
        /// 按中心的结算信息查询（5203）更新平台的结算单，返回平台返回值；5203 失败时返回其错误
        /// </summary>
        public JObject UpdateMedInsuUploadData(string admID, string psnNo, string mdtrtId, string setlId)
        {
            JObject joRtn = invoker.invokeCenterService("5203", JsonHelper.setCenterInpar("5203", input(psnNo, mdtrtId, setlId)));
            string errMsg;
            if (JsonHelper.parseCenterRtnValue(joRtn, out errMsg) != 0)
                return JsonHelper.setExceptionJson(-1, "结算信息查询(5203)", errMsg);
            // The admID is passed with the center's setlinfo so the platform can update that
            // visit's settlement.
            return mIS.updateSettlement(admID, joRtn["output"]["setlinfo"]);
        }

        /// <summary>
        /// 当前行结算的结算单：中心 5601_A（门诊）或 5601_B（住院）的返回由 InvokeHelper 存为 PDF
        /// （路径在 Global.Set.filePath），再交系统打印；打印失败时提示，PDF 即为结果
        /// </summary>
        public void btnPrint_Click(object sender, EventArgs e)
        {
            // The bill is built from the grid's current row, so it stops if nothing has been
            // found.
            if (dgvSettlRecord.CurrentRow == null)
            {
                MessageBox.Show("请先查询并选择要打印的结算");
                return;
            }
            DataRow row = ((DataRowView)dgvSettlRecord.CurrentRow.DataBoundItem).Row;
            JObject joInput = input(row["PersonnelNO"].ToString(), row["MdtrtID"].ToString(), row["SettlementID"].ToString());
            // The patient name goes into the same data object that holds the three ids.
            joInput["data"]["name"] = row["PatientName"].ToString();
            // admType "1" uses 5601_A; any other value, including empty, uses 5601_B.
            string funNO = row["admType"].ToString() == "1" ? "5601_A" : "5601_B";
            string errMsg;
            if (JsonHelper.parseCenterRtnValue(invoker.invokeCenterService(funNO, JsonHelper.setCenterInpar(funNO, joInput)), out errMsg) != 0)
            {
                MessageBox.Show("获取结算单失败：" + errMsg);
                return;
            }
            if (print(Global.Set.filePath, out errMsg) != 0)
                MessageBox.Show("结算单已保存为 " + Global.Set.filePath + "，打印失败：" + errMsg);
            // OK is set even when printing fails, because the PDF was already obtained.
            DialogResult = DialogResult.OK;
        }

        private static JObject input(string psnNo, string mdtrtId, string setlId)
        {
            JObject data = new JObject();
            data.Add("psn_no", psnNo);
            data.Add("mdtrt_id", mdtrtId);
            data.Add("setl_id", setlId);
            JObject input = new JObject();
            input.Add("data", data);
            return input;
        }

        /// <summary>
        /// 交系统打印：Windows 以 print 动词交给 PDF 的关联程序，其他系统交给 lp
        /// </summary>
        private static int print(string filePath, out string errMsg)
        {
            errMsg = "";
            try
            {
                // Every platform other than Unix uses the shell path.
                if (Environment.OSVersion.Platform != PlatformID.Unix)
                {
                    // The shell start returns as soon as the job is handed to the associated
                    // program, so 0 means only that the process was started.
                    Process.Start(new ProcessStartInfo(filePath) { Verb = "print", UseShellExecute = true, WindowStyle = ProcessWindowStyle.Hidden });
                    return 0;
                }
                // For lp the path gets forward slashes and is quoted so spaces in it survive.
                ProcessStartInfo psi = new ProcessStartInfo("lp", "\"" + filePath.Replace('\\', '/') + "\"") { UseShellExecute = false, RedirectStandardError = true };
                using (Process p = Process.Start(psi))
                {
                    // Reading stderr to the end before waiting keeps a full error pipe from
                    // blocking lp; the exit code is then returned, with 0 meaning success.
                    errMsg = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    return p.ExitCode;
                }
            }
            catch (Exception ex)
            {
                // Any failure to start either program returns -1 with the exception message.
                errMsg = ex.Message;
                return -1;
            }
        }
    }
}
