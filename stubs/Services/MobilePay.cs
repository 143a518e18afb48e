// Stand-in for the mobile-payment center at /mp/org/local/api/hos/{service}: uldFeeInfo (6201), pay_order
// (6202), refund_Order (6203), query_order_info (6301), revoke_order (6401). Requests and answers are
// envelopes {appId, timestamp, encData, signData}: encData is the data's compact JSON, SM4-encrypted (ECB,
// PKCS7, the appId's secretKey read as hex) in Base64; signData is the SM3withSM2 signature, in Base64, of
// the envelope with data in plain and its properties in name order, compact. The keys of each appId are in
// data/mobilepay.json. An error answer is {"code":-1,"message":...}, in plain.
// Orders live in the platform's SQLite database, one row for each state, the latest counting. The order of
// medOrgOrd X is ORDX, its settlement SETLX; the fund pays 70% of the fees, the patient the rest;
// the insurance center keeps a paid order's settlement (CenterSetl) as it keeps its own.
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X9;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;

namespace DordaVik.Services
{
    class MobilePay
    {
        private static readonly X9ECParameters sm2 = Org.BouncyCastle.Asn1.GM.GMNamedCurves.GetByName("sm2p256v1");
        private static readonly ECDomainParameters domain = new ECDomainParameters(sm2.Curve, sm2.G, sm2.N, sm2.H);
        private Platform db;
        private string appId;
        private JObject app;

        public MobilePay(Platform db)
        {
            this.db = db;
            db.Execute("create table if not exists MPOrder (payOrdId text, data text, CreateTime text)");
        }

        public JObject Serve(string service, JObject req)
        {
            appId = Program.Str(req, "appId");
            app = Program.Data("mobilepay.json")["apps"][appId] as JObject;
            if (app == null) return Fail("appId 未登记：" + appId);
            JObject plain = (JObject)req.DeepClone();
            plain.Remove("encData");
            plain.Remove("signData");
            plain.Add("data", JObject.Parse(Sm4(false, Program.Str(req, "encData"))));
            if (!Signer(false, plain).VerifySignature(Convert.FromBase64String(Program.Str(req, "signData"))))
                return Fail("验签失败");
            JObject data = (JObject)plain["data"];
            switch (service)
            {
                case "uldFeeInfo":
                    return Upload(data);
                case "pay_order":
                    return Move(data, "CREATED", "PAID", "订单不能支付");
                case "refund_Order":
                    return Move(data, "PAID", "REFUNDED", "订单未支付，不能退款");
                case "revoke_order":
                    return Move(data, "CREATED", "REVOKED", "订单不能撤销（已支付的订单须退款）");
                case "query_order_info":
                    return Move(data, null, null, "订单不存在");
                default:
                    return Fail("mobile-payment stand-in does not serve " + service);
            }
        }

        public static JObject Fail(string message)
        {
            JObject jo = new JObject();
            jo.Add("code", -1);
            jo.Add("message", message);
            return jo;
        }

        /// <summary>A new order (again CREATED when the medOrgOrd had one) for data.feedetail's det_item_fee_sumamt.</summary>
        private JObject Upload(JObject data)
        {
            string medOrgOrd = Program.Str(data, "medOrgOrd");
            decimal sum = ((data["feedetail"] as JArray) ?? new JArray()).Sum(f => (decimal?)f["det_item_fee_sumamt"] ?? 0);
            decimal fund = Math.Round(sum * 0.7m, 2);
            JObject setlinfo = new JObject();
            setlinfo.Add("setl_id", "SETL" + medOrgOrd);
            setlinfo.Add("mdtrt_id", "MDTRT" + medOrgOrd);
            setlinfo.Add("psn_no", Program.Str(data, "psn_no"));
            setlinfo.Add("psn_name", Program.Str(data, "psn_name"));
            setlinfo.Add("insuplc_admdvs", Program.Str(data, "insuplc_admdvs"));
            setlinfo.Add("medfee_sumamt", sum);
            setlinfo.Add("fund_pay_sumamt", fund);
            setlinfo.Add("acct_pay", 0m);
            setlinfo.Add("psn_cash_pay", sum - fund);
            setlinfo.Add("setl_time", "");
            setlinfo.Add("clr_optins", Program.Str(data, "insuplc_admdvs"));
            setlinfo.Add("clr_type", "11");
            setlinfo.Add("clr_way", "1");
            JObject detail = new JObject();
            detail.Add("fund_pay_type", "310100");
            detail.Add("fund_payamt", fund);
            JObject order = new JObject();
            order.Add("payOrdId", "ORD" + medOrgOrd);
            order.Add("medOrgOrd", medOrgOrd);
            order.Add("ordStas", "CREATED");
            order.Add("setlinfo", setlinfo);
            order.Add("setldetail", new JArray(detail));
            return Save(order);
        }

        /// <summary>The order of data.payOrdId, moved from state from to state to (null: any state, unchanged).</summary>
        private JObject Move(JObject data, string from, string to, string error)
        {
            JToken row = db.Query("select data from MPOrder where payOrdId = @payOrdId order by rowid desc limit 1", data, "payOrdId").SelectToken("result.data[0].data");
            JObject order = row == null ? null : JObject.Parse((string)row);
            if (order == null || (from != null && Program.Str(order, "ordStas") != from))
                return Fail(error + "：" + Program.Str(data, "payOrdId"));
            if (to == null) return Answer(order);
            order["ordStas"] = to;
            if (to == "PAID") order["setlinfo"]["setl_time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The fund's part is settled at the insurance center, which keeps it as it keeps its own settlements.
            JObject setl = new JObject(new JProperty("setl_id", order["setlinfo"]["setl_id"]), new JProperty("mdtrt_id", order["setlinfo"]["mdtrt_id"]),
                new JProperty("valid", to == "PAID" ? "1" : "0"), new JProperty("setlinfo", order["setlinfo"]));
            db.Run("insert or replace into CenterSetl (setl_id, mdtrt_id, valid, setlinfo) values (@setl_id, @mdtrt_id, @valid, @setlinfo)", setl, "setl_id", "mdtrt_id", "valid", "setlinfo");
            return Save(order);
        }

        private JObject Save(JObject order)
        {
            JObject row = new JObject();
            row.Add("payOrdId", order["payOrdId"]);
            row.Add("data", order.ToString(Formatting.None));
            db.Insert("MPOrder", row, "payOrdId", "data");
            return Answer(order);
        }

        private JObject Answer(JObject order)
        {
            JObject jo = new JObject();
            jo.Add("code", 0);
            jo.Add("message", "成功");
            jo.Add("appId", appId);
            jo.Add("timestamp", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
            jo.Add("data", order);
            jo.Add("signData", Convert.ToBase64String(Signer(true, jo).GenerateSignature()));
            jo.Add("encData", Sm4(true, order.ToString(Formatting.None)));
            jo.Remove("data");
            return jo;
        }

        private string Sm4(bool encrypt, string text)
        {
            IBufferedCipher cipher = CipherUtilities.GetCipher("SM4/ECB/PKCS7Padding");
            cipher.Init(encrypt, new KeyParameter(Hex.Decode(Program.Str(app, "secretKey"))));
            return encrypt ? Convert.ToBase64String(cipher.DoFinal(Encoding.UTF8.GetBytes(text)))
                : Encoding.UTF8.GetString(cipher.DoFinal(Convert.FromBase64String(text)));
        }

        private ISigner Signer(bool forSigning, JObject envelope)
        {
            ISigner signer = SignerUtilities.GetSigner("SM3withSM2");
            signer.Init(forSigning, forSigning
                ? (ICipherParameters)new ECPrivateKeyParameters(new BigInteger(Program.Str(app, "privateKey"), 16), domain)
                : new ECPublicKeyParameters(sm2.Curve.DecodePoint(Hex.Decode(Program.Str(app, "publicKey"))), domain));
            byte[] text = Encoding.UTF8.GetBytes(new JObject(envelope.Properties().OrderBy(p => p.Name, StringComparer.Ordinal)).ToString(Formatting.None));
            signer.BlockUpdate(text, 0, text.Length);
            return signer;
        }
    }
}
