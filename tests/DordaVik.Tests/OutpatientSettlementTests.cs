using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DordaVik.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// The cards of a person of the center's data, inserted in the card reader's stand-in.
    /// </summary>
    static class Credential
    {
        /// <summary>
        /// Inserts all of the person's cards and answers ChooseCard with the kind: 01 electronic
        /// voucher, 02 ID card, 03 social-security card.
        /// </summary>
        public static Func<Form, bool> Use(string kind, string name)
        {
            // Takes the first person whose psn_name equals the given name; First throws when the
            // stub data has none.
            JObject person = JObject.Parse(File.ReadAllText(Path.Combine(Host.Examples, "../stubs/Services/data/persons.json")))["persons"]
                .Cast<JObject>().First(p => (string)p["baseinfo"]["psn_name"] == name);
            string certno = (string)person["baseinfo"]["certno"];
            // Writes all three cards and the name, one key=value per line, to the file named by
            // READCARD_FILE, so that the reader finds whichever card the dialog picks.
            File.WriteAllText(Environment.GetEnvironmentVariable("READCARD_FILE"),
                "voucher=" + person["ec_code"] + "\nsscard=" + person["card"] + "\nidcard=" + certno + "\nidname=" + name + "\n");
            // A kind other than 01 or 02, such as 03, selects the social-security card.
            return Host.On<ChooseCard>(f =>
            {
                (kind == "01" ? f.rbVoucher : kind == "02" ? f.rbIDCard : f.rbSSCard).Checked = true;
                f.tbName.Text = name;
                f.tbCertNO.Text = certno;
                f.btnOK.PerformClick();
            });
        }

        /// <summary>
        /// Any dialog derived from PlainDialog has btnOK, so one helper serves each of them.
        /// </summary>
        public static Func<Form, bool> OK<T>() where T : PlainDialog
        {
            return Host.On<T>(f => f.btnOK.PerformClick());
        }
    }

    /// <summary>
    /// Settlement M4, M5, M5C: the outpatient 李四, HIS admission 2001, visit MZ2001.
    /// </summary>
    public class OutpatientSettlementTests
    {
        /// <summary>
        /// The caller supplies only the last answer, for the settlement-info dialog, so a test can
        /// either confirm or close it.
        /// </summary>
        internal static JObject Settle(string kind, Func<Form, bool> onSettlementInfo)
        {
            return Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_M5"), Credential.Use(kind, "李四"),
                Credential.OK<PatientInsuInfo>(), Credential.OK<OutpatientRegistration>(), onSettlementInfo);
        }

        internal static JObject Cancel(params Func<Form, bool>[] answers)
        {
            // With no answers, any dialog the cancel opens would leave the call hanging until
            // Host's timeout.
            return Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_M5C"), answers);
        }

        [Fact]
        public void M4_shows_the_registration_dialog_and_OK_ends_the_call()
        {
            // CallText is needed because M4 answers plain text, which Call would try to parse as
            // JSON.
            Assert.Equal("调用结束", Host.CallText((b, s) => b.Settlement(s), Host.Example("Settlement_M4"), Credential.OK<OutpatientRegistration>()));
        }

        [Theory]
        [InlineData("02")]
        [InlineData("03")]
        public void M5_registers_uploads_checks_the_card_and_settles(string kind)
        {
            try
            {
                // OK on the settlement-info dialog completes the settlement; finally cancels it so
                // the next test finds the visit unsettled.
                JObject answer = Settle(kind, Credential.OK<SettlementInfo>());
                Assert.Equal("结算成功", (string)answer["errorMessage"]);
                Assert.Equal("JSMZ2001", (string)answer["result"]["hisInsuInfo"]["setl_id"]);
                Assert.Equal(69m, (decimal)answer["result"]["output"]["setlinfo"]["medfee_sumamt"]);
                // The registration must record the certificate type chosen on ChooseCard.
                Assert.Single(Host.Rows("select * from MedInsuRegister where MdtrtID = 'MZ2001' and Type = '3' and ValidFlag = '1' and CertificateType = '" + kind + "'"));
                Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSMZ2001' and BillType = '1' and ValidFlag = '1' and Sumamt = '69' and Adm_Dr = '2001'"));
                Assert.Single(Host.Rows("select * from BS_MedInsuSettlementDetail where SettlementID = 'JSMZ2001'"));
                Assert.Single(Host.Rows("select * from HisInsuRecord where admID = '2001' and kind = 'settlement' and valid = '1' and id = 'JSMZ2001'"));
            }
            finally
            {
                Cancel();
            }
        }

        [Fact]
        public void M5_closed_on_the_pre_settlement_dialog_ends_in_the_cashier_cancel()
        {
            // Closing the settlement-info dialog instead of confirming must end in an error that
            // names both the dialog step and the cashier's cancel.
            JObject answer = Settle("02", Host.Click<SettlementInfo>("关闭"));
            Host.AssertError(answer, "结算信息展示");
            Assert.Contains("收款员取消", (string)answer["errorMessage"]);
        }

        [Fact]
        public void M5C_cancels_the_settlement_at_center_platform_and_HIS_with_its_fees_and_registration()
        {
            Settle("02", Credential.OK<SettlementInfo>());
            JObject answer = Cancel();
            Assert.Equal("取消结算成功", (string)answer["errorMessage"]);
            // The cancel leaves the original bill invalid and adds a reversing bill of type -1,
            // also marked invalid.
            Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSMZ2001' and BillType = '1' and ValidFlag = '0'"));
            Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSMZ2001' and BillType = '-1' and ValidFlag = '0'"));
            Assert.Empty(Host.Rows("select * from MedInsuFee where mdtrt_id = 'MZ2001'"));
            Assert.Empty(Host.Rows("select * from MedInsuRegister where MdtrtID = 'MZ2001' and ValidFlag = '1'"));
            Assert.Empty(Host.Rows("select * from HisInsuRecord where admID = '2001' and kind = 'settlement' and valid = '1'"));
            Assert.Single(Host.Rows("select * from CenterVisit where mdtrt_id = 'MZ2001' and valid = '0'"));
            Assert.Empty(Host.Rows("select * from CenterFee where mdtrt_id = 'MZ2001'"));
        }

        [Fact]
        public void M5C_stops_when_the_platform_cannot_cancel_its_settlement()
        {
            Settle("02", Credential.OK<SettlementInfo>());
            // Rows runs the update and returns no rows; invalidating the platform's bill
            // beforehand makes the platform step of the cancel fail.
            Host.Rows("update BS_MedInsuSettlement set ValidFlag = '0' where SettlementID = 'JSMZ2001' and BillType = '1'");
            JObject answer = Cancel();
            Host.AssertError(answer, "取消平台结算信息");
            // The HIS record is still valid, so the call stopped before it reached the HIS step.
            Assert.Single(Host.Rows("select * from HisInsuRecord where admID = '2001' and kind = 'settlement' and valid = '1'"));
        }

        [Fact]
        public void A_second_M5C_offers_the_HIS_refund_of_a_settlement_the_center_has_reversed()
        {
            Settle("02", Credential.OK<SettlementInfo>());
            Cancel();
            string shown = null;
            // The second cancel opens a message box; Yes is clicked and its text is captured
            // through seen for the check below.
            JObject answer = Cancel(Host.MessageBox("Yes", t => shown = t));
            Assert.Contains("获取到的就诊信息为无效状态，不能办理结算撤销业务", shown);
            Assert.Equal(0, (int)answer["errorCode"]);
            Assert.StartsWith("该费用在医保中心已成功退费但在HIS未成功退费，收款员选择强制退HIS费用！", (string)answer["errorMessage"]);
        }
    }
}
