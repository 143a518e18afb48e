/*
 * Each test runs AgentFun through Host with an example request and answers the screen that opens.
 * The five plain dialogs must show their titles and answer empty on OK. Closing the
 * HospitalRegister dialog must give the exit error. Log and RecordUpload must show a message box
 * whose text is the business type, and an unknown type must be refused.
 */
using DordaVik.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// AgentFun's dialogs and message boxes.
    /// </summary>
    public class AgentFunTests
    {
        [Theory]
        [InlineData("BasicData", "基础数据维护")]
        [InlineData("Exception", "异常处理")]
        [InlineData("HospitalRegister", "备案信息")]
        [InlineData("MedInsuQuery", "医保查询")]
        [InlineData("PrescribeCirculation", "医保电子处方流转")]
        public void Each_dialog_opens_with_its_title_and_OK_answers_empty(string businessType, string title)
        {
            // Stays null if no PlainDialog opens, so the title assertion fails in that case.
            string shown = null;
            JObject answer = Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_" + businessType),
                Host.On<PlainDialog>(f => { shown = f.Text; f.btnOK.PerformClick(); }));
            Assert.Equal(title, shown);
            Assert.Empty(answer);
        }

        [Fact]
        public void Closing_a_dialog_answers_the_exit_error()
        {
            JObject answer = Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_HospitalRegister"), Host.Click<HospitalRegister>("关闭"));
            Assert.Equal(-100, (int)answer["errorCode"]);
            Assert.Equal("已退出备案信息界面", (string)answer["errorMessage"]);
        }

        [Theory]
        [InlineData("Log")]
        [InlineData("RecordUpload")]
        public void Log_and_RecordUpload_show_their_message_box(string businessType)
        {
            string text = null;
            Host.Call((b, s) => b.AgentFun(s), Host.Example("AgentFun_" + businessType), Host.MessageBox("OK", t => text = t));
            Assert.Equal(businessType, text);
        }

        [Fact]
        public void An_unknown_business_type_is_refused()
        {
            JObject request = Host.Example("AgentFun_Log");
            // Only businessType differs from a valid Log request, so the refusal can come from the
            // type alone.
            request["businessType"] = "Nothing";
            Host.AssertError(Host.Call((b, s) => b.AgentFun(s), request), "传入的业务编码不对！");
        }
    }
}
