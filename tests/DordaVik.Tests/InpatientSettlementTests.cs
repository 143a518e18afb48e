using System;
using System.Linq;
using System.Windows.Forms;
using DordaVik.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// Settlement Z4, Z4C, Z5, Z5C on the inpatient 张三, registered and charged for each test.
    /// </summary>
    public class InpatientSettlementTests
    {
        /// <summary>Z4 with OK on the discharge and pre-settlement dialogs.</summary>
        public static JObject PreSettle()
        {
            // Host gives each newly visible form the next answer in line, so the registration
            // dialog must be answered before the settlement-info dialog.
            return Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_Z4"), Credential.OK<OutpatientRegistration>(), Credential.OK<SettlementInfo>());
        }

        /// <summary>Z5 with the card of the kind, OK on each dialog, and the audit dialog's answer when one is given.</summary>
        static JObject Settle(string kind, Func<Form, bool> onAudit = null)
        {
            // Answers in the order the dialogs open: card choice, patient info, the optional
            // audit, registration, then settlement info. An answer that does not fit the form is
            // put back in line and tried again on a later tick.
            Func<Form, bool>[] answers = { Credential.Use(kind, "张三"), Credential.OK<PatientInsuInfo>(), onAudit, Credential.OK<OutpatientRegistration>(), Credential.OK<SettlementInfo>() };
            // Drops a missing onAudit, so without one four answers remain; Host then asserts that
            // all of them were used.
            return Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_Z5"), answers.Where(a => a != null).ToArray());
        }

        static JObject Cancel()
        {
            return Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_Z5C"));
        }

        [Fact]
        public void Z4_registers_the_discharge_and_hands_the_pre_settlement_to_the_HIS()
        {
            // Whatever the asserts do, finally cancels the discharge through Register_Z6C and then
            // the visit, leaving the inpatient ready for other tests.
            try
            {
                Inpatient.Register();
                Inpatient.Upload();
                string disease = null;
                // Picks the first diagnosis in the combo and records its value, so it can be
                // compared with what the center received.
                JObject answer = Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_Z4"), Host.On<OutpatientRegistration>(f =>
                {
                    f.dblkcbxDisease.SelectedIndex = 0;
                    disease = (string)f.dblkcbxDisease.SelectedValue;
                    f.btnOK.PerformClick();
                }), Credential.OK<SettlementInfo>());
                Assert.Equal("预结算成功", (string)answer["errorMessage"]);
                // Takes the newest CenterLog row whose input holds infno 2402; indexing [0] fails
                // the test when there is none.
                JObject discharge = JObject.Parse((string)Host.Rows("select inParam from CenterLog where inParam like '%\"infno\":\"2402\"%' order by rowid desc limit 1")[0]["inParam"]);
                Assert.Equal(disease, (string)discharge["input"]["dscginfo"]["dise_codg"]);
                Assert.Single(Host.Rows("select * from CenterVisit where mdtrt_id = 'ZY1001' and dscg = '1'"));
                // The pre-settlement handed to the HIS must be valid and carry the total of 1161.6
                // that the uploaded fees add up to.
                Assert.Single(Host.Rows("select * from HisInsuRecord where admID = '1001' and kind = 'presettlement' and valid = '1' and body like '%\"medfee_sumamt\":1161.6%'"));
            }
            finally
            {
                Host.Call((b, s) => b.Register(s), Host.Example("Register_Z6C"));
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z4_for_a_visit_without_uploaded_fees_asks_for_the_upload()
        {
            // No answers are given, so if a dialog opened the call would not return and Host's
            // 60-second join would fail; the error must come before any dialog.
            JObject answer = Host.Call((b, s) => b.Settlement(s), Inpatient.Unknown("Settlement_Z4"));
            Host.AssertError(answer, "请先右击选择【医保费用上传】！");
        }

        [Fact]
        public void Z4C_is_not_supported()
        {
            JObject answer = Host.Call((b, s) => b.Settlement(s), Host.Example("Settlement_Z4C"));
            // The refusal is expected as error code -100, with the message beginning with the
            // given text.
            Assert.Equal(-100, (int)answer["errorCode"]);
            Assert.StartsWith("该接口不支持预结算取消！", (string)answer["errorMessage"]);
        }

        /// <summary>
        /// Runs once for each card kind Credential knows: 01 electronic voucher, 02 ID card, 03
        /// social-security card.
        /// </summary>
        [Theory]
        [InlineData("01")]
        [InlineData("02")]
        [InlineData("03")]
        public void Z5_reads_the_card_registers_the_discharge_and_settles(string kind)
        {
            try
            {
                Inpatient.Register();
                Inpatient.Upload();
                JObject answer = Settle(kind);
                Assert.Equal("结算成功", (string)answer["errorMessage"]);
                Assert.Equal("JSZY1001", (string)answer["result"]["hisInsuInfo"]["setl_id"]);
                JToken setlinfo = answer["result"]["output"]["setlinfo"];
                Assert.Equal(1161.6m, (decimal)setlinfo["medfee_sumamt"]);
                // The certificate type in the center's settlement must be the kind chosen on
                // ChooseCard.
                Assert.Equal(kind, (string)setlinfo["mdtrt_cert_type"]);
                // The platform must hold one valid bill of type 1 for admission type 2 and
                // admission 1001.
                Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSZY1001' and BillType = '1' and ValidFlag = '1' and admType = '2' and Adm_Dr = '1001'"));
                Assert.Single(Host.Rows("select * from HisInsuRecord where admID = '1001' and kind = 'settlement' and valid = '1' and id = 'JSZY1001'"));
                Assert.Single(Host.Rows("select * from CenterVisit where mdtrt_id = 'ZY1001' and dscg = '1'"));
            }
            finally
            {
                // The settlement is cancelled before the visit, the reverse of the order they were
                // made in.
                Cancel();
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z5_with_isOpenAnalysis_shows_the_rules_broken_before_the_pre_settlement()
        {
            // The using statement spans the whole try and finally, so isOpenAnalysis stays
            // switched for the cleanup calls too.
            using (new Switch("isOpenAnalysis"))
                try
                {
                    Inpatient.Register();
                    // With the switch on, the fee upload also opens the analysis dialog, which
                    // gets an OK of its own.
                    Inpatient.Upload(Credential.OK<PreAndInProcessAnalysisForm>());
                    int rules = 0;
                    // Counts the grid's rows before clicking OK; exactly one row is expected.
                    JObject answer = Settle("01", Host.On<PreAndInProcessAnalysisForm>(f => { rules = f.dgvVolaItem.Rows.Count; f.btnOK.PerformClick(); }));
                    Host.AssertSuccess(answer);
                    Assert.Equal(1, rules);
                }
                finally
                {
                    Cancel();
                    Inpatient.Cancel();
                }
        }

        [Fact]
        public void Z5C_cancels_the_settlement_its_fees_and_the_discharge_at_center_platform_and_HIS()
        {
            try
            {
                Inpatient.Register();
                Inpatient.Upload();
                // The settlement's answer is not checked here; the test is about the cancel that
                // follows.
                Settle("02");
                JObject answer = Cancel();
                Assert.Equal("取消结算成功", (string)answer["errorMessage"]);
                // After the cancel the platform has a reversing row of bill type -1, and no row of
                // that settlement is valid any more.
                Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSZY1001' and BillType = '-1' and ValidFlag = '0'"));
                Assert.Empty(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'JSZY1001' and ValidFlag = '1'"));
                Assert.Empty(Host.Rows("select * from MedInsuFee where mdtrt_id = 'ZY1001'"));
                Assert.Empty(Host.Rows("select * from CenterFee where mdtrt_id = 'ZY1001'"));
                Assert.Empty(Host.Rows("select * from HisInsuRecord where admID = '1001' and kind = 'settlement' and valid = '1'"));
                // The discharge is undone but the visit stays valid, which is why finally still
                // cancels the visit.
                Assert.Single(Host.Rows("select * from CenterVisit where mdtrt_id = 'ZY1001' and dscg = '0' and valid = '1'"));
                Assert.Single(Host.Rows("select * from CenterSetl where setl_id = 'JSZY1001' and valid = '0'"));
            }
            finally
            {
                Inpatient.Cancel();
            }
        }
    }
}
