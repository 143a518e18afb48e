using System;
using System.IO;
using System.Windows.Forms;
using DordaVik.Forms;
using DordaVik.Variables;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// AgentFun Print: the bill of 李四's settlement JSMZ2001 (M5), which the center's
    /// stand-in answers as a PDF. This machine has no printer (no lp), so each print ends in the
    /// message box that says so, and the saved PDF is the result.
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// Answers the print dialog: searches for text, then, later in the dialog's own loop (the
        /// message boxes this opens are answered by the next answers), prints or closes.
        /// </summary>
        static Func<Form, bool> Search(string text, bool print, Action<SettlementBillPrint> found = null)
        {
            return Host.On<SettlementBillPrint>(f => f.BeginInvoke((Action)(() =>
            {
                f.tbSearch.Text = text;
                f.btnFind.PerformClick();
                if (found != null) found(f);
                (print ? f.btnOK : f.btnClose).PerformClick();
            })));
        }

        /// <summary>
        /// Makes 李四's settlement (M5), runs the test on it and cancels it (M5C).
        /// </summary>
        static void OnSettlement(Action test)
        {
            OutpatientSettlementTests.Settle("02", Credential.OK<SettlementInfo>());
            try
            {
                test();
            }
            finally
            {
                OutpatientSettlementTests.Cancel();
            }
        }

        static string Bill()
        {
            return File.ReadAllText(Global.Set.filePath.Replace('\\', '/'));
        }

        [Fact]
        public void Print_with_insuAdmObj_brings_the_platform_up_to_date_and_prints_the_newest_settlement_without_the_dialog()
        {
            OnSettlement(() =>
            {
                Host.Rows("update BS_MedInsuSettlement set Sumamt = '0' where SettlementID = 'JSMZ2001' and BillType = '1'");
                string shown = null;
                JObject answer = Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_Print"), Host.MessageBox("OK", t => shown = t));
                Host.AssertSuccess(answer);
                Assert.Contains("打印失败", shown);
                Assert.EndsWith("李四_JSMZ2001.pdf", Global.Set.filePath);
                Assert.StartsWith("%PDF-1.4", Bill());
                Assert.Contains("(setl_id: JSMZ2001) Tj", Bill());
                Assert.Contains("(medfee_sumamt: 69) Tj", Bill());
                Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSMZ2001' and BillType = '1' and Sumamt = '69'"));
            });
        }

        [Fact]
        public void Print_without_insuAdmObj_finds_the_settlement_in_the_dialog_and_prints_it()
        {
            OnSettlement(() =>
            {
                string setlId = null, shown = null;
                JObject answer = Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_PrintDialog"),
                    Search("李四", true, f => setlId = (string)f.dgvSettlRecord.CurrentRow.Cells["SettlementID"].Value), Host.MessageBox("OK", t => shown = t));
                Host.AssertSuccess(answer);
                Assert.Equal("JSMZ2001", setlId);
                Assert.StartsWith("结算单已保存为 ", shown);
                Assert.Contains("(setl_id: JSMZ2001) Tj", Bill());
            });
        }

        [Fact]
        public void A_search_that_finds_nothing_says_so()
        {
            OnSettlement(() =>
            {
                string shown = null;
                JObject answer = Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_PrintDialog"),
                    Search("JSMZ9999", false), Host.MessageBox("OK", t => shown = t));
                Assert.Equal("未查询到结算信息", shown);
                Assert.Equal("已退出打印界面", (string)answer["errorMessage"]);
            });
        }
    }
}
