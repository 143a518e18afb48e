/*
 * Runs the inpatient visit ZY1001 through Register (Z2, Z2C, Z6C) and FeeUpload (Z3, Z3C),
 * checking each answer's message and the rows left in tables such as MedInsuRegister, MedInsuFee,
 * CenterVisit and CenterLog. Inpatient wraps the example requests, and its Cancel undoes fees and
 * then registration; several tests call it in finally so the visit is undone even when an assert
 * fails. Switch rewrites INSUConfigure.ini for the span of a using block and restores it on
 * Dispose. Order matters: fees follow a registration, and Z6C follows
 * InpatientSettlementTests.PreSettle. Unknown rewrites every mdtrt_id to a visit nobody registers.
 */
using System;
using System.IO;
using DordaVik.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// The inpatient 张三 (HIS admission 1001, visit ZY1001) through the examples, as the HIS calls
    /// the plug-in; each test cancels what it made.
    /// </summary>
    static class Inpatient
    {
        /// <summary>
        /// The visit id that the SQL in the tests below names literally.
        /// </summary>
        public const string Visit = "ZY1001";

        public static JObject Register()
        {
            // The registration dialog is answered by clicking OK, so Register needs no user.
            return Host.Call((b, s) => b.Register(s), Host.Example("Register_Z2"), Host.On<OutpatientRegistration>(f => f.btnOK.PerformClick()));
        }

        public static JObject Upload(params Func<System.Windows.Forms.Form, bool>[] answers)
        {
            // The answers are passed on for any dialog the upload opens, such as the analysis form
            // when isOpenAnalysis is on.
            return Host.Call((b, s) => b.FeeUpload(s), Host.Example("FeeUpload_Z3"), answers);
        }

        /// <summary>Z3C and Z2C, whatever is left.</summary>
        public static void Cancel()
        {
            // Fees are cancelled before the registration. Both answers are ignored, so Cancel can
            // follow any test whatever it left behind.
            Host.Call((b, s) => b.FeeUpload(s), Host.Example("FeeUpload_Z3C"));
            Host.Call((b, s) => b.Register(s), Host.Example("Register_Z2C"));
        }

        /// <summary>The example with another visit id, one that nobody registers.</summary>
        public static JObject Unknown(string example)
        {
            JObject request = Host.Example(example);
            // SelectTokens with $..mdtrt_id matches at any depth, so every occurrence in the
            // request, nested or not, becomes ZY0000. The cast expects each match to be a JValue.
            foreach (JToken id in request.SelectTokens("$..mdtrt_id")) ((JValue)id).Value = "ZY0000";
            return request;
        }

        public static int Count(string sql)
        {
            // The number of rows Host.Rows returns for the query.
            return Host.Rows(sql).Count;
        }
    }

    /// <summary>
    /// Turns a [Setting] switch of INSUConfigure.ini beside the plug-in on, or puts one text of it
    /// in place of another, until disposed.
    /// </summary>
    sealed class Switch : IDisposable
    {
        /// <summary>
        /// The ini is looked up in the directory of the assembly that holds Host.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetDirectoryName(typeof(Host).Assembly.Location), "INSUConfigure.ini");
        private readonly string saved;

        /// <summary>
        /// For example, Switch("isOpenAnalysis") replaces the text isOpenAnalysis=0 with
        /// isOpenAnalysis=1. If the file lacks that exact text, nothing changes.
        /// </summary>
        public Switch(string key) : this(key + "=0", key + "=1")
        {
        }

        public Switch(string text, string replacement)
        {
            // The whole text is saved before the replace so that Dispose can write it back.
            // Replace changes every occurrence of text, not just the first.
            saved = File.ReadAllText(path);
            File.WriteAllText(path, saved.Replace(text, replacement));
        }

        public void Dispose()
        {
            // Writing the saved text back undoes the replacement even when the test inside the
            // using block threw.
            File.WriteAllText(path, saved);
        }
    }

    /// <summary>
    /// Register Z2, Z2C, Z6C and FeeUpload Z3, Z3C.
    /// </summary>
    public class RegisterFeeTests
    {
        [Fact]
        public void Z2_registers_the_inpatient_with_center_platform_and_HIS()
        {
            try
            {
                JObject answer = Inpatient.Register();
                Assert.Equal("登记成功", (string)answer["errorMessage"]);
                // One valid Type 1 registration with MedicalType 21, the person's insurance row
                // and exactly one valid HIS record are expected.
                JArray reg = Host.Rows("select * from MedInsuRegister where MdtrtID = 'ZY1001' and Type = '1' and ValidFlag = '1'");
                Assert.Single(reg);
                Assert.Equal("21", (string)reg[0]["MedicalType"]);
                Assert.NotEmpty(Host.Rows("select * from PatCurInsuInfo where MdtrtID = 'ZY1001' and psn_name = '张三' and insutype = '310'"));
                Assert.Equal(1, Inpatient.Count("select * from HisInsuRecord where admID = '1001' and kind = 'register' and valid = '1' and id = 'ZY1001'"));
            }
            finally
            {
                // Runs even when an assert fails, so later tests find no ZY1001 registration left
                // over.
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z2_for_a_HIS_patient_of_another_name_is_refused()
        {
            JObject request = Host.Example("Register_Z2");
            // admID 3001 belongs to a HIS patient whose name differs from the insured person's, so
            // registration is expected to stop at the name check.
            request["params"][0]["admID"] = "3001";
            Host.AssertError(Host.Call((b, s) => b.Register(s), request), "校验HIS与医保姓名是否一致");
        }

        [Fact]
        public void Z2_and_Z3_with_an_admission_id_that_is_not_a_number_fail()
        {
            JObject register = Host.Example("Register_Z2");
            // A non-numeric admID is expected to end in an exception message. For FeeUpload the id
            // sits under insuAdmObj rather than params.
            register["params"][0]["admID"] = "A1001";
            Host.AssertError(Host.Call((b, s) => b.Register(s), register), "Register 发生异常");
            JObject upload = Host.Example("FeeUpload_Z3");
            upload["insuAdmObj"]["admID"] = "A1001";
            Host.AssertError(Host.Call((b, s) => b.FeeUpload(s), upload), "FeeUpload 交易");
        }

        [Fact]
        public void Z2C_cancels_at_center_platform_and_HIS_and_deletes_the_fees()
        {
            Inpatient.Register();
            Host.AssertSuccess(Inpatient.Upload());
            // Z2C after an upload also removes the uploaded fees. CenterVisit keeps the visit
            // marked valid 0 rather than deleting it.
            JObject answer = Host.Call((b, s) => b.Register(s), Host.Example("Register_Z2C"));
            Assert.Equal("取消医保登记成功", (string)answer["errorMessage"]);
            Assert.Equal(0, Inpatient.Count("select * from MedInsuRegister where MdtrtID = 'ZY1001' and ValidFlag = '1'"));
            Assert.Equal(0, Inpatient.Count("select * from MedInsuFee where mdtrt_id = 'ZY1001'"));
            Assert.Equal(0, Inpatient.Count("select * from HisInsuRecord where admID = '1001' and kind = 'register' and valid = '1'"));
            Assert.Equal(1, Inpatient.Count("select * from CenterVisit where mdtrt_id = 'ZY1001' and valid = '0'"));
            // Cleans up anything an early failure left, though it is not in a finally here.
            Inpatient.Cancel();
        }

        [Fact]
        public void Z2C_of_a_visit_the_center_does_not_hold_ends_in_its_message()
        {
            JObject answer = Host.Call((b, s) => b.Register(s), Inpatient.Unknown("Register_Z2C"));
            // errorCode -1, and a message made of the platform's prefix followed by the center's
            // text.
            Assert.Equal(-1, (int)answer["errorCode"]);
            Assert.StartsWith("中心取消登记失败，：不存在有效的就诊登记信息", (string)answer["errorMessage"]);
        }

        [Fact]
        public void Z3_uploads_the_mapped_HIS_fees_in_batches_of_ten()
        {
            try
            {
                Inpatient.Register();
                // The 2301 entries in CenterLog are counted before the upload, so the later count
                // minus this one is the number of batches just sent.
                int batches = Inpatient.Count("select * from CenterLog where inParam like '%\"infno\":\"2301\"%'");
                JObject answer = Inpatient.Upload();
                Assert.Equal("住院费用上传成功", (string)answer["errorMessage"]);
                // 12 HIS rows, one of them (陪护费) without a mapping: 9 in the first batch, 2 in the second.
                Assert.Equal(batches + 2, Inpatient.Count("select * from CenterLog where inParam like '%\"infno\":\"2301\"%'"));
                // 11 of the 12 HIS rows are stored, each with med_type 21 and its in-scope amount
                // equal to its item total.
                Assert.Equal(11, Inpatient.Count("select * from MedInsuFee where mdtrt_id = 'ZY1001' and med_type = '21' and inscp_scp_amt = det_item_fee_sumamt"));
                Assert.Equal(11, Inpatient.Count("select * from CenterFee where mdtrt_id = 'ZY1001'"));
            }
            finally
            {
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z3_with_isOpenAnalysis_shows_the_rules_broken_before_the_upload()
        {
            // try/finally sits inside the using block, so the visit is cancelled first and the ini
            // is restored after.
            using (new Switch("isOpenAnalysis"))
                try
                {
                    Inpatient.Register();
                    string rule = null;
                    int details = 0;
                    JObject answer = Inpatient.Upload(Host.On<PreAndInProcessAnalysisForm>(f =>
                    {
                        // Reads the first broken rule and the detail row count before OK lets the
                        // upload go on.
                        rule = (string)f.dgvVolaItem.Rows[0].Cells["rule_name"].Value;
                        details = f.dgvVolaDetail.Rows.Count;
                        f.btnOK.PerformClick();
                    }));
                    Host.AssertSuccess(answer);
                    // The rule name contains 500, and exactly one detail row is expected.
                    Assert.Contains("500", rule);
                    Assert.Equal(1, details);
                }
                finally
                {
                    Inpatient.Cancel();
                }
        }

        [Fact]
        public void Z3_for_a_visit_the_platform_has_not_registered_fails()
        {
            // With mdtrt_id ZY0000 the platform registration lookup fails, giving its error.
            JObject answer = Host.Call((b, s) => b.FeeUpload(s), Inpatient.Unknown("FeeUpload_Z3"));
            Host.AssertError(answer, "查询患者云平台登记信息");
        }

        [Fact]
        public void Z3C_cancels_the_fees_at_center_and_platform()
        {
            try
            {
                Inpatient.Register();
                Inpatient.Upload();
                // Z3C is expected to clear the visit's rows from both MedInsuFee and CenterFee.
                JObject answer = Host.Call((b, s) => b.FeeUpload(s), Host.Example("FeeUpload_Z3C"));
                Assert.Equal("住院费用上传取消成功", (string)answer["errorMessage"]);
                Assert.Equal(0, Inpatient.Count("select * from MedInsuFee where mdtrt_id = 'ZY1001'"));
                Assert.Equal(0, Inpatient.Count("select * from CenterFee where mdtrt_id = 'ZY1001'"));
            }
            finally
            {
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z6C_cancels_the_discharge_registration()
        {
            try
            {
                Inpatient.Register();
                Inpatient.Upload();
                // PreSettle runs after the register and the upload, so that Z6C has a discharge
                // registration to cancel.
                InpatientSettlementTests.PreSettle();
                JObject answer = Host.Call((b, s) => b.Register(s), Host.Example("Register_Z6C"));
                Assert.Equal("取消出院登记成功", (string)answer["errorMessage"]);
                // After Z6C the visit stays valid, with dscg 0.
                Assert.Single(Host.Rows("select * from CenterVisit where mdtrt_id = 'ZY1001' and dscg = '0' and valid = '1'"));
            }
            finally
            {
                Inpatient.Cancel();
            }
        }

        [Fact]
        public void Z6C_without_a_discharge_registration_ends_in_the_center_message()
        {
            // ZY0000 has no discharge registration, so the center's message is expected.
            JObject answer = Host.Call((b, s) => b.Register(s), Inpatient.Unknown("Register_Z6C"));
            Host.AssertError(answer, "取消出院登记：不存在有效的出院登记信息");
        }
    }
}
