using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// Mobile-payment settlement M6, M6Confirm, M6C and M6CallBack (issue 7) against the /mp stand-in.
    /// Confirm, the refund and the callback record through the platform and HIS services of issue 5.
    /// </summary>
    public class MobilePayTests
    {
        static JObject Settle(string example, Action<JObject> change = null)
        {
            JObject request = Host.Example("Settlement_" + example);
            if (change != null) change(request);
            return Host.Call((b, s) => b.Settlement(s), request);
        }

        /// <summary>M6 for a bill of its own: the answer, whose result is the paid order.</summary>
        static JObject Pay(string bill)
        {
            JObject answer = Settle("M6", r => r["params"][0]["billID"] = bill);
            Host.AssertSuccess(answer);
            return (JObject)answer["result"];
        }

        static string NewBill()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void M6_pays_an_order_for_the_visit_fees_and_answers_its_id()
        {
            string bill = NewBill();
            JObject order = Pay(bill);
            Assert.Equal("ORD" + bill, (string)order["payOrdId"]);
            Assert.Equal("PAID", (string)order["ordStas"]);
            Assert.Equal(35m, (decimal)order["setlinfo"]["medfee_sumamt"]);
        }

        [Fact]
        public void M6Confirm_records_the_paid_order_on_the_platform_and_the_HIS()
        {
            string bill = NewBill();
            string payOrdId = (string)Pay(bill)["payOrdId"];
            JObject answer = Settle("M6Confirm", r => r["insuAdmObj"]["payOrdId"] = payOrdId);
            Host.AssertSuccess(answer);
            Assert.Equal("SETL" + bill, (string)answer["result"]["hisInsuInfo"]["setl_id"]);
        }

        [Fact]
        public void M6C_refunds_a_confirmed_order_and_reverses_the_records()
        {
            string payOrdId = (string)Pay(NewBill())["payOrdId"];
            Host.AssertSuccess(Settle("M6Confirm", r => r["insuAdmObj"]["payOrdId"] = payOrdId));
            JObject answer = Settle("M6C", r => r["insuAdmObj"]["payOrdId"] = payOrdId);
            Host.AssertSuccess(answer);
            Assert.Contains("退款成功", (string)answer["errorMessage"]);
        }

        [Fact]
        public void M6CallBack_records_the_reported_order_and_answers_the_report()
        {
            JObject answer = Settle("M6CallBack");
            Assert.True((int?)answer["code"] == 0, answer.ToString());
        }

        [Fact]
        public void Refunding_an_order_never_paid_ends_in_the_center_error()
        {
            JObject answer = Settle("M6C", r => r["insuAdmObj"]["payOrdId"] = "ORD" + NewBill());
            Host.AssertError(answer, "订单未支付，不能退款");
        }
    }
}
