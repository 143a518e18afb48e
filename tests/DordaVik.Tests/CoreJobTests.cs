/*
 * Drives the plug-in's Init, AgentFun, Download and PlatformDirectConnect entries through Host,
 * which runs each call on a thread of its own with an example request. The tests check the JSON
 * answers, the files written and the sign number the plug-in leaves in Global.curEvt. Init and
 * AgentFun requests get a fresh operator code, so no earlier sign record is found for them.
 */
using System;
using System.IO;
using DordaVik.Variables;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// Init, Download and PlatformDirectConnect, and the sign-in rule they rest on.
    /// </summary>
    public class CoreJobTests
    {
        /// <summary>
        /// The Init example as a new operator, so that no sign record exists for it yet today.
        /// </summary>
        static JObject NewOperator(string example)
        {
            JObject request = Host.Example(example);
            // Replaces the first session's userCode with T plus the first eight hex digits of a
            // new Guid, for example T3f9a0c1d, so each run is an operator with no record yet.
            request["session"][0]["userCode"] = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return request;
        }

        [Fact]
        public void Init_signs_in_once_a_day_and_then_finds_the_sign_record()
        {
            JObject request = NewOperator("Init");
            JObject first = Host.Call((b, s) => b.Init(s), request);
            Host.AssertSuccess(first);
            Assert.Equal("签到成功", (string)first["errorMessage"]);
            string signNo = (string)first["result"]["output"]["signinoutb"]["sign_no"];
            Assert.False(string.IsNullOrEmpty(signNo));

            // The same request again: the operator now has a sign record, so Init answers with
            // another message and sets Global.curEvt.signno to the number the first call returned.
            JObject second = Host.Call((b, s) => b.Init(s), request);
            Assert.Equal("初始化成功！", (string)second["errorMessage"]);
            Assert.Equal(signNo, Global.curEvt.signno);
        }

        [Fact]
        public void Init_with_interface_info_that_is_not_Base64_JSON_fails()
        {
            JObject request = NewOperator("Init");
            // Only CenterURL2 is changed to text that is not Base64, so the failure comes from
            // decoding that entry.
            request["interfaceinfo"]["CenterURL2"] = "not base64";
            JObject answer = Host.Call((b, s) => b.Init(s), request);
            Host.AssertError(answer, "初始化环境失败");
        }

        [Fact]
        public void BasicData_skips_sign_in_and_its_dialog_answers_empty_on_OK()
        {
            JObject request = NewOperator("AgentFun_BasicData");
            // The single answer clicks the OK button on the BasicData dialog; Assert.Empty then
            // requires an answer with no properties.
            JObject answer = Host.Call((b, s) => b.AgentFun(s), request, Host.Click<DordaVik.Forms.BasicData>("确定"));
            Assert.Empty(answer);
            Assert.Equal("ABC123", Global.curEvt.signno);
        }

        [Fact]
        public void DirectoryDownload_saves_extracts_and_returns_the_catalogue_file()
        {
            JObject answer = Host.Call((b, s) => b.Download(s), Host.Example("Download_Directory"));
            Assert.Equal(0, (int)answer["errorCode"]);
            // Backslashes become slashes so that Path, which on Unix splits only on '/', can find
            // the file name.
            string path = ((string)answer["filePath"]).Replace('\\', '/');
            // The part of the file name before the first underscore must end in 1301; for example,
            // .../CAT1301_2.txt gives CAT1301.
            Assert.EndsWith("1301", Path.GetFileNameWithoutExtension(path).Split('_')[0]);
            Assert.NotEmpty(File.ReadAllLines(path));
        }

        [Fact]
        public void DirectoryDownload_with_the_file_server_unreachable_reports_the_failed_connection()
        {
            // For the span of the block, the Switch is given the 9102 address at port 18080 and
            // one at port 1, so the download cannot reach its file server.
            using (new Switch("9102=http://127.0.0.1:18080/", "9102=http://127.0.0.1:1/"))
            {
                JObject answer = Host.Call((b, s) => b.Download(s), Host.Example("Download_Directory"));
                Host.AssertError(answer, "连接服务器失败!");
            }
        }

        [Fact]
        public void DictionayDownload_returns_the_center_list()
        {
            JObject answer = Host.Call((b, s) => b.Download(s), Host.Example("Download_Dictionary"));
            Assert.Equal(0, (int)answer["infcode"]);
            Assert.NotEmpty((JArray)answer["output"]["list"]);
        }

        [Fact]
        public void PlatformDirectConnect_forwards_the_params_and_returns_the_center_answer()
        {
            JObject request = Host.Example("PlatformDirectConnect");
            JObject answer = Host.Call((b, s) => b.PlatformDirectConnect(s), request);
            Host.AssertSuccess(answer);
            // The person's name sent in the first params entry must come back in the center's
            // baseinfo.
            Assert.Equal((string)request["params"][0]["data"]["psn_name"], (string)answer["result"]["output"]["baseinfo"]["psn_name"]);

            // Changing only the certificate number turns the same call into an error answer.
            request["params"][0]["data"]["mdtrt_cert_no"] = "000000000000000000";
            Host.AssertError(Host.Call((b, s) => b.PlatformDirectConnect(s), request), "平台直连错误");
        }
    }
}
