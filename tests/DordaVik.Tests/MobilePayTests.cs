using System;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DordaVik.Tests
{
    /// <summary>
    /// Mobile-payment settlement M6, M6Confirm, M6C and M6CallBack against the /mp stand-in.
    /// Confirm, the refund and the callback record through the platform and HIS services of the outpatient settlement.
    /// </summary>
    public class MobilePayTests
    {
        static JObject Settle(string example, Action<JObject> change = null)
        {
            JObject request = Host.Example("Settlement_" + example);
            if (change != null) change(request);
            return Host.Call((b, s) => b.Settlement(s), request);
        }

        /// <summary>
        /// The example for a bill of its own and its order, ORD + bill by the stand-in's rule.
        /// </summary>
        static Action<JObject> Bill(string bill)
        {
            return r =>
            {
                r["params"][0]["billID"] = bill;
                if (r["insuAdmObj"] != null) r["insuAdmObj"]["payOrdId"] = "ORD" + bill;
            };
        }

        static string NewBill()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        [Fact]
        public void M6_pays_an_order_for_the_visit_fees_and_answers_its_id()
        {
            string bill = NewBill();
            JObject answer = Settle("M6", Bill(bill));
            Host.AssertSuccess(answer);
            Assert.Equal("ORD" + bill, (string)answer["result"]["payOrdId"]);
            Assert.Equal("PAID", (string)answer["result"]["ordStas"]);
            Assert.Equal(35m, (decimal)answer["result"]["setlinfo"]["medfee_sumamt"]);
        }

        [Fact]
        public void M6Confirm_records_the_paid_order_on_the_platform_and_the_HIS()
        {
            string bill = NewBill();
            Host.AssertSuccess(Settle("M6", Bill(bill)));
            JObject answer = Settle("M6Confirm", Bill(bill));
            Host.AssertSuccess(answer);
            Assert.Equal("SETL" + bill, (string)answer["result"]["hisInsuInfo"]["setl_id"]);
        }

        [Fact]
        public void M6C_refunds_a_confirmed_order_and_reverses_the_records()
        {
            string bill = NewBill();
            Host.AssertSuccess(Settle("M6", Bill(bill)));
            Host.AssertSuccess(Settle("M6Confirm", Bill(bill)));
            JObject answer = Settle("M6C", Bill(bill));
            Host.AssertSuccess(answer);
            Assert.Contains("退款成功", (string)answer["errorMessage"]);
        }

        [Fact]
        public void M6CallBack_records_the_reported_order_and_answers_the_report()
        {
            string bill = NewBill();
            JObject paid = Settle("M6", Bill(bill));
            // The payment center's report of that order, sealed with the example's keys as the center seals it.
            JObject answer = Settle("M6CallBack", r => r["params"][0] = JObject.Parse(DordaVik.Helper.JsonHelper.setMPCenterInpar("callback", (JObject)paid["result"])));
            Assert.True((int?)answer["code"] == 0, answer.ToString());
            Assert.Single(Host.Rows("select * from BS_MedInsuSettlement where SettlementID = 'SETL" + bill + "' and ValidFlag = '1'"));
        }

        [Fact]
        public void Refunding_an_order_never_paid_ends_in_the_center_error()
        {
            JObject answer = Settle("M6C", Bill(NewBill()));
            Host.AssertError(answer, "订单未支付，不能退款");
        }
    }
}
