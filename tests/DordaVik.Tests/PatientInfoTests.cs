/*
 * Drives GetPatientInfo through its two dialogs. Each test first writes the card reader's input
 * file, then gives Host.Call answers that fill the credential dialog (ChooseCard) and pick an
 * insurance row (PatientInsuInfo). It then checks the JSON answer and the Global.pat fields the
 * call leaves set. Choose and Pick build those answers, and Insert must run before the call so
 * that the read sees the card. The cases cover each credential kind, the row choice, the Z1 name
 * check, the center's and the reader's errors, and cancelling either dialog.
 */
using System;
using System.IO;
using DordaVik.Forms;
using DordaVik.Variables;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// GetPatientInfo M1 and Z1: card read, the person shown, the name check.
    /// </summary>
    public class PatientInfoTests
    {
        /// <summary>
        /// A pipe-separated card line whose third field is the same number the tests type into
        /// Choose, so the card read and the typed credential agree.
        /// </summary>
        const string ZhangSanCard = "610100A00000001|SN0000000001|610102198001011234|张三|610102|20180101";

        /// <summary>
        /// Puts a card into the card reader's stand-in.
        /// </summary>
        public static void Insert(string lines)
        {
            // The path comes from the READCARD_FILE environment variable. The trailing newline
            // ends the line, so Insert("") leaves a file holding only a newline, which is how the
            // tests present no card.
            File.WriteAllText(Environment.GetEnvironmentVariable("READCARD_FILE"), lines + "\n");
        }

        /// <summary>
        /// Chooses the credential kind (by its radio button's text) and fills name and number.
        /// </summary>
        public static Func<System.Windows.Forms.Form, bool> Choose(string kind, string name = "", string number = "")
        {
            return Host.On<ChooseCard>(f =>
            {
                // Checks exactly the button whose Text equals kind and unchecks the other two; a
                // kind that matches none leaves all three unchecked.
                foreach (var rb in new[] { f.rbVoucher, f.rbIDCard, f.rbSSCard }) rb.Checked = rb.Text == kind;
                f.tbName.Text = name;
                f.tbCertNO.Text = number;
                // OK is clicked only after the fields are set, so the dialog closes with this
                // kind, name and number.
                f.btnOK.PerformClick();
            });
        }

        /// <summary>
        /// Picks the given row of the insurance entries and confirms.
        /// </summary>
        public static Func<System.Windows.Forms.Form, bool> Pick(int insuRow = 0)
        {
            return Host.On<PatientInsuInfo>(f =>
            {
                // Setting CurrentCell moves the grid's current row to insuRow, and that row is the
                // one confirmed; Rows[insuRow] throws if the grid has fewer rows.
                f.dgvInsuInfo.CurrentCell = f.dgvInsuInfo.Rows[insuRow].Cells[0];
                f.btnOK.PerformClick();
            });
        }

        /// <summary>
        /// Each kind writes its own reader line, and the 身份证 case writes none. Even so, all three
        /// cases expect the same person, insutype 310 and identity type 2301.
        /// </summary>
        [Theory]
        [InlineData("医保电子凭证", "voucher=EC6101020000000001")]
        [InlineData("身份证", "")]
        [InlineData("社保卡", "sscard=" + ZhangSanCard)]
        public void M1_reads_each_credential_kind_and_answers_the_chosen_entries(string kind, string card)
        {
            Insert(card);
            // The answers are listed in the order the two dialogs open: credential first, then
            // insurance entry.
            JObject answer = Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"),
                Choose(kind, "张三", "610102198001011234"), Pick());
            Host.AssertSuccess(answer);
            Assert.Equal("张三", (string)answer["result"]["output"]["baseinfo"]["psn_name"]);
            Assert.Equal("310", (string)answer["result"]["selectedInsuInfo"]["insutype"]);
            Assert.Equal("2301", (string)answer["result"]["selectedIdInfo"]["psn_idet_type"]);
            // Besides the JSON answer, the call leaves the chosen person in Global.pat, which
            // these two asserts read.
            Assert.Equal("610102", Global.pat.insuplc_admdvs);
            Assert.Equal("61000000000000000001", Global.pat.psn_no);
        }

        [Fact]
        public void The_row_chosen_on_the_form_is_the_entry_answered()
        {
            Insert("");
            JObject answer = Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"),
                Choose("身份证", "张三", "610102198001011234"), Pick(1));
            // Pick(1) takes the second row. Its insutype 390 differs from the 310 that row 0 gives
            // in the theory above, so the answer follows the form's current row.
            Assert.Equal("390", (string)answer["result"]["selectedInsuInfo"]["insutype"]);
        }

        [Fact]
        public void Z1_with_an_admission_checks_the_name_against_the_HIS()
        {
            Insert("");
            JObject request = Host.Example("GetPatientInfo_Z1");
            Host.AssertSuccess(Host.Call((b, s) => b.GetPatientInfo(s), request, Choose("身份证", "张三", "610102198001011234"), Pick()));

            // The same Z1 request first succeeds as the example stands. With admID set to 3001,
            // the HIS name (王武) differs from the typed insured name (王五), so it is refused.
            request["params"][0]["admID"] = "3001";
            JObject refused = Host.Call((b, s) => b.GetPatientInfo(s), request, Choose("身份证", "王五", "610402197503033456"), Pick());
            Host.AssertError(refused, "患者姓名(王武)与参保人姓名(王五)不一致，请检查！");
        }

        [Fact]
        public void An_unknown_credential_is_the_center_error()
        {
            Insert("");
            // No Pick answer is passed, because the error is expected before the insurance dialog
            // opens.
            JObject answer = Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"), Choose("身份证", "无名", "000000000000000000"));
            Host.AssertError(answer, "未查询到人员信息");
        }

        [Fact]
        public void A_social_security_read_with_no_card_fails()
        {
            Insert("");
            // Choose gets no name or number, and the empty reader file is expected to give the
            // 未插入社保卡 error.
            JObject answer = Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"), Choose("社保卡"));
            Host.AssertError(answer, "未插入社保卡");
        }

        [Fact]
        public void Cancel_on_either_dialog_is_the_cashier_cancel_error()
        {
            // Each dialog is closed with its 关闭 button. This first expected message ends in '！'
            // and the second does not.
            Host.AssertError(Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"), Host.Click<ChooseCard>("关闭")), "收款员取消读卡！");

            JObject answer = Host.Call((b, s) => b.GetPatientInfo(s), Host.Example("GetPatientInfo_M1"),
                Choose("身份证", "张三", "610102198001011234"), Host.Click<PatientInsuInfo>("关闭"));
            Host.AssertError(answer, "收款员取消读卡");
        }
    }
}
