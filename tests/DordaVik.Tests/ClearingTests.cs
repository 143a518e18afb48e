/*
 * Every test runs on the M5 outpatient settlement of 李四 that the constructor makes. It opens the
 * check and clearing screen through AgentFun with Use, works one or more tabs by clicking buttons
 * and context-menu items that it finds by control name, and then checks the grid contents. Use
 * queues one OK answer for each message box the test expects, and collects their texts in
 * messages. Every run must end with the screen's close button, which AgentFun answers with the
 * exit error that Use asserts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DordaVik.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// AgentFun CheckAndClearing: each tab of the check and clearing screen on the
    /// outpatient settlement JSMZ2001 that the M5 example makes (李四, insurance type 390).
    /// </summary>
    public class ClearingTests
    {
        /// <summary>
        /// Message-box texts in the order their answers were taken. Because xUnit builds a new
        /// instance for each test, every test starts with an empty list.
        /// </summary>
        readonly List<string> messages = new List<string>();

        /// <summary>
        /// Runs before each test, since xUnit constructs the class anew each time. The Settlement
        /// call must succeed, so every test can expect settlement JSMZ2001 to exist.
        /// </summary>
        public ClearingTests()
        {
            Host.AssertSuccess(Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_M5"), Credential.Use("02", "李四"),
                Credential.OK<PatientInsuInfo>(), Credential.OK<OutpatientRegistration>(), Credential.OK<SettlementInfo>()));
        }

        /// <summary>
        /// Opens the screen, lets work use it, closes it; each message box it shows is answered OK
        /// and kept in messages.
        /// </summary>
        void Use(int messageBoxes, Action<Clearing> work)
        {
            // The first answer handles the Clearing form: it runs the test's work and then clicks
            // btnClose, which is what makes AgentFun end with the exit error asserted below.
            List<Func<Form, bool>> answers = new List<Func<Form, bool>> { Host.On<Clearing>(f => { work(f); Named<Button>(f, "btnClose").PerformClick(); }) };
            // messages.Add is the callback, so each answered box appends its text.
            for (int i = 0; i < messageBoxes; i++) answers.Add(Host.MessageBox("OK", messages.Add));
            Host.AssertError(Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_CheckAndClearing"), answers.ToArray()), "已退出对账清算界面");
        }

        static T Named<T>(Form f, string name) where T : Control
        {
            // First throws when no control has that name, so a renamed control fails the test at
            // once instead of acting on the wrong control.
            return Host.Find<T>(f).First(c => c.Name == name);
        }

        /// <summary>Shows a tab (Mono fills a date picker's text and clicks a button only when its tab shows).</summary>
        static void Tab(Form f, int index)
        {
            Named<TabControl>(f, "tabControl1").SelectedIndex = index;
            Application.DoEvents();
        }

        static void Menu(Form f, string grid, string item)
        {
            // Items is looked up by the item's name, not its text.
            Named<DataGridView>(f, grid).ContextMenuStrip.Items[item].PerformClick();
        }

        /// <summary>Makes the row whose column has the value the current one.</summary>
        static void Select(Form f, string grid, string column, string value)
        {
            DataGridView dgv = Named<DataGridView>(f, grid);
            DataTable dt = (DataTable)dgv.DataSource;
            // The filter is, for example, clr_optins = '610104'. Last takes the latest matching
            // row when there are several, and throws when there is none. The row's index in the
            // table is used as the grid row index, which holds only while the grid shows the
            // table's rows in their own order.
            int i = dt.Rows.IndexOf(dt.Select(column + " = '" + value + "'").Last());
            // WinForms refuses an invisible cell as CurrentCell, so the first visible cell of the
            // row is used.
            dgv.CurrentCell = dgv.Rows[i].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
        }

        static DataTable Grid(Form f, string name)
        {
            return (DataTable)Named<DataGridView>(f, name).DataSource;
        }

        [Fact]
        public void Settlement_summary_shows_its_records_and_checks_with_the_center()
        {
            JObject log = null;
            // Two boxes are expected: the batch check's result, then the hand check's.
            Use(2, f =>
            {
                Tab(f, 0);
                // 390 is the insurance type of the M5 settlement, so the summary must list it.
                Named<ComboBox>(f, "cbxInsuType").SelectedValue = "390";
                Named<Button>(f, "btnQuery").PerformClick();
                Assert.NotEmpty(Grid(f, "dgvSettlSummary").Rows);
                DataGridView summary = Named<DataGridView>(f, "dgvSettlSummary");
                summary.CurrentCell = summary.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                // OnCellDoubleClick is protected, so it is invoked by reflection to raise the
                // grid's CellDoubleClick for row 0, as a user's double click would. That opens the
                // HIS settlement records of the summary row.
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(summary, new object[] { new DataGridViewCellEventArgs(0, 0) });
                Assert.Contains("JSMZ2001", Grid(f, "dgvHisSettlRec").Rows.Cast<DataRow>().Select(r => r["SettlementID"].ToString()));

                Named<Button>(f, "btnBatchCheck").PerformClick();
                // The detail log holds the center's answer as JSON. Its stmt_rslt is checked after
                // the screen closes.
                log = JObject.Parse(Named<RichTextBox>(f, "rtbCheckDetailLog").Text);
                Menu(f, "dgvSettlSummary", "tsmHandCheck");

                // No grouping and no interface chosen: one total of every interface.
                Sunny.UI.UICheckBoxGroup groups = (Sunny.UI.UICheckBoxGroup)Named<Control>(f, "cbgGroupSet");
                // Unchecks the first five grouping items, which is all the grouping this test
                // relies on the group having.
                for (int i = 0; i < 5; i++) groups.SetItemCheckState(i, false);
                Named<ComboBox>(f, "cbxInterface").SelectedIndex = -1;
                Named<Button>(f, "btnQuery").PerformClick();
                // With no grouping and no interface, every record falls into a single summary row.
                Assert.Single(Grid(f, "dgvSettlSummary").Rows);
                summary.CurrentCell = summary.Rows[0].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
                typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(summary, new object[] { new DataGridViewCellEventArgs(0, 0) });
                Assert.Contains("JSMZ2001", Grid(f, "dgvHisSettlRec").Rows.Cast<DataRow>().Select(r => r["SettlementID"].ToString()));
            });
            // The second argument is the failure message, so a failing check prints the whole log.
            Assert.True((string)log["output"]["stmtinfo"]["stmt_rslt"] == "0", log.ToString());
            Assert.DoesNotContain("不平", messages[0]);
            // The second box is the hand check's, which must report exactly 平.
            Assert.Equal("平", messages[1]);
        }

        [Fact]
        public void Clearing_applies_records_and_withdraws_both_kinds_of_application()
        {
            // Four boxes are expected: clearing, instant clearing, then the two withdrawals, in
            // the order asserted after the screen closes.
            Use(4, f =>
            {
                Tab(f, 1);
                Named<Button>(f, "btnQueryClrSum").PerformClick();
                Select(f, "dgvClearingSum", "clr_optins", "610104");
                // Both applications are made on agency 610104: first the clearing (tmsClearing_2),
                // then the instant clearing (tms_Clearing2801A).
                Menu(f, "dgvClearingSum", "tmsClearing_2");
                Menu(f, "dgvClearingSum", "tms_Clearing2801A");

                Tab(f, 2);
                Named<Button>(f, "btnQueryClearing").PerformClick();
                // The 3203 record is the clearing application and 2801_A the instant one; each is
                // withdrawn in turn from the clearing data grid.
                Select(f, "dgvClearingData", "InsuBusinessID", "3203");
                Menu(f, "dgvClearingData", "tsmCancleClearing");
                Select(f, "dgvClearingData", "InsuBusinessID", "2801_A");
                Menu(f, "dgvClearingData", "tsmCancleClearing");
                Named<Button>(f, "btnQueryClearing").PerformClick();
                // Reverse then Take(2) checks the two newest rows, which must both now be
                // withdrawn with ValidFlag -1.
                Assert.Equal(new[] { "-1", "-1" }, Grid(f, "dgvClearingData").Rows.Cast<DataRow>().Reverse().Take(2).Select(r => r["ValidFlag"].ToString()));

                Named<Button>(f, "btnAddMonth").PerformClick();
                DateTime start = Named<DateTimePicker>(f, "dpST_2").Value;
                // The end must be one minute before the next month starts, keeping the start's
                // time of day. For a start on day 15, AddDays(-14) gives day 1, AddMonths(1) gives
                // day 1 of the next month, and AddMinutes(-1) goes back one minute.
                Assert.Equal(start.AddDays(1 - start.Day).AddMonths(1).AddMinutes(-1), Named<DateTimePicker>(f, "dpED_2").Value);
            });
            Assert.Equal(new[] { "清算成功", "即时结算成功", "撤销清算成功", "撤销即时结算申报成功" }, messages.Take(4));
        }

        [Fact]
        public void Instant_clearing_needs_the_agency_then_finds_and_withdraws_the_application()
        {
            // Five boxes are expected, in the order asserted after the screen closes: the instant
            // clearing, the empty-field refusal, the query, the withdrawal, then the mode query.
            Use(5, f =>
            {
                Tab(f, 1);
                Named<Button>(f, "btnQueryClrSum").PerformClick();
                Select(f, "dgvClearingSum", "clr_optins", "610104");
                Menu(f, "dgvClearingSum", "tms_Clearing2801A");

                Tab(f, 4);
                ComboBox type = Named<ComboBox>(f, "cbb_ClrType"), way = Named<ComboBox>(f, "cbb_ClrWay");
                // Type and way are chosen but the agency is left empty, so the first query is
                // refused with the second message.
                type.SelectedIndex = 0;
                way.SelectedIndex = 0;
                Named<Button>(f, "btbQuery").PerformClick();
                Named<TextBox>(f, "tb_Admdvs").Text = "610104";
                Named<Button>(f, "btbQuery").PerformClick();
                Assert.NotEmpty(Grid(f, "dgv_2804_A").Rows);
                // Withdraws the application that was found for 610104.
                Menu(f, "dgv_2804_A", "toolStripMenuItem2");

                ((Sunny.UI.UIRadioButtonGroup)Named<Control>(f, "rbg_QueryType")).SelectedIndex = 1;
                Named<Button>(f, "btbQuery").PerformClick();
                Assert.Equal("610104", Grid(f, "dgv_2803_A").Rows[0]["admdvs"].ToString());
            });
            Assert.Equal(new[] { "即时结算成功", "经办机构/清算类别/清算方式,不能为空！", "即时结算申请查询成功", "即时结算申报撤销成功", "即时结算模式查询成功" }, messages.Take(5));
        }

        /// <summary>
        /// The outpatient settlement JSMZ4001 of 王五, insured in 610402 (HIS admission 4001), or
        /// the request that cancels it.
        /// </summary>
        static JObject OtherPlace(string example)
        {
            // Only admID and, for a cancel request, insuAdmObj change from the example. The
            // admission becomes 4001, and the cancel names 王五's MZ4001 visit and JSMZ4001
            // settlement in 610402.
            JObject request = Host.Example(example);
            request["params"][0]["admID"] = "4001";
            if (request["insuAdmObj"] != null)
                request["insuAdmObj"] = new JObject { { "psn_no", "61000000000000000003" }, { "mdtrt_id", "MZ4001" }, { "setl_id", "JSMZ4001" }, { "insuplc_admdvs", "610402" } };
            return request;
        }

        [Fact]
        public void Other_place_check_lists_only_other_places_and_checks_one_settlement_and_then_all()
        {
            // Settles JSMZ4001 for 王五 beside the constructor's JSMZ2001. The other-place tab must
            // then list JSMZ4001 and not JSMZ2001.
            Host.AssertSuccess(Host.Call((b, s) => b.Settlement(s), OtherPlace("Settlement_M5"), Credential.Use("02", "王五"),
                Credential.OK<PatientInsuInfo>(), Credential.OK<OutpatientRegistration>(), Credential.OK<SettlementInfo>()));
            // The finally block cancels JSMZ4001 with the M5C request whether or not the
            // assertions pass, so the other-place settlement does not stay behind.
            try
            {
                Use(1, f =>
                {
                    Tab(f, 3);
                    // uiButton3 lists the other-place settlements. tsmOthPlcCheck checks the
                    // selected one, which gives the only box, 对账成功. uiButton2 then checks all of
                    // them, and its result goes to the record text box instead of a box.
                    Named<Button>(f, "uiButton3").PerformClick();
                    Assert.DoesNotContain("JSMZ2001", Grid(f, "dgvOthCheck").Rows.Cast<DataRow>().Select(r => r["SettlementID"].ToString()));
                    Select(f, "dgvOthCheck", "SettlementID", "JSMZ4001");
                    Menu(f, "dgvOthCheck", "tsmOthPlcCheck");
                    Named<Button>(f, "uiButton2").PerformClick();
                    Assert.Contains("当前所有人员对账成功！", Named<RichTextBox>(f, "rtbOthCheckResultRecord").Text);
                });
                Assert.Equal("对账成功", messages[0]);
            }
            finally
            {
                Host.Call((b, s) => b.Settlement(s), OtherPlace("Settlement_M5C"));
            }
        }
    }
}
