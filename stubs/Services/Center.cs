// Stand-in for the insurance center: one answer per function number from the request's input and
// the center's own data (data/persons.json, data/dict.json, data/catalogue.json); the visits, fees
// and settlements it has taken it keeps in the services' database (CenterVisit, CenterFee,
// CenterSetl with each settlement's setlinfo). Its ids come from the input (mdtrt_id "ZY" + ipt_no,
// "MZ" + ipt_otp_no), so that one admission always gets the same id; registering it again starts
// the visit afresh.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DordaVik.Services
{
    class Center
    {
        private const string NoVisit = "不存在有效的就诊登记信息";
        private static int signSeq;
        private Platform db;

        public Center(Platform db)
        {
            this.db = db;
            db.Run("create table if not exists CenterVisit (mdtrt_id text primary key, psn_no text, valid text, dscg text)", null);
            db.Run("create table if not exists CenterFee (mdtrt_id text, feedetl_sn text, chrg_bchno text, amount text)", null);
            db.Run("create table if not exists CenterSetl (setl_id text primary key, mdtrt_id text, valid text, setlinfo text)", null);
            db.Run("create table if not exists CenterClearing (clr_appy_evt_id text primary key, valid text, data text)", null);
        }

        /// <summary>A JObject answer, or the bytes of a file (9102).</summary>
        public object Serve(string funNO, JObject req)
        {
            JObject input = req["input"] as JObject ?? new JObject();
            switch (funNO)
            {
                case "9001":
                    return SignIn();
                case "9102":
                    return DownloadFile(input);
                case "1901":
                    return Dictionary(input);
                case "1101":
                    return Person(input);
                case "2201": // 门诊挂号
                    return Register("MZ" + Program.Str(input, "data.ipt_otp_no"), Program.Str(input, "data.psn_no"), "data");
                case "2401": // 入院办理
                    return Register("ZY" + Program.Str(input, "mdtrtinfo.ipt_no"), Program.Str(input, "mdtrtinfo.psn_no"), "result");
                case "2203A": // 门诊就诊信息上传
                    return Change("update CenterVisit set valid = valid where mdtrt_id = @id and valid = '1'", Program.Str(input, "mdtrtinfo.mdtrt_id"), NoVisit);
                case "2402": // 出院办理
                    return Change("update CenterVisit set dscg = '1' where mdtrt_id = @id and valid = '1'", Program.Str(input, "dscginfo.mdtrt_id"), NoVisit);
                case "2202": // 挂号撤销
                case "2404": // 入院撤销
                    return Change("update CenterVisit set valid = '0' where mdtrt_id = @id and valid = '1'", Program.Str(input, "data.mdtrt_id"), NoVisit);
                case "2405": // 出院撤销
                    return Change("update CenterVisit set dscg = '0' where mdtrt_id = @id and dscg = '1'", Program.Str(input, "data.mdtrt_id"), "不存在有效的出院登记信息");
                case "2204": // 门诊费用明细上传
                case "2301": // 住院费用明细上传
                    return Fees(input);
                case "2205":
                    return CancelFees(input["data"], "chrg_bchno");
                case "2302":
                    return CancelFees(input["data"][0], "feedetl_sn");
                case "2206_B": // 预结算
                case "2303":
                case "2303_B":
                    return Settle((JObject)input["data"], false);
                case "2207_B": // 结算
                case "2304_B":
                    return Settle((JObject)input["data"], true);
                case "2208": // 结算撤销
                case "2305":
                    return CancelSettlement((JObject)input["data"]);
                case "3101":
                case "3102":
                    return Audit(input);
                case "3201": // 对总账
                    return CheckTotal((JObject)input["data"]);
                case "3202": // 对明细账
                    return CheckOne((JObject)input["data"]);
                case "3203": // 清算申请
                case "2801_A":
                    return ApplyClearing((JObject)input["data"]);
                case "3204": // 清算申请撤销
                case "2802_A":
                    return Change("update CenterClearing set valid = '0' where clr_appy_evt_id = @id and valid = '1'", Program.Str(input, "data.clr_appy_evt_id"), "不存在有效的清算申请");
                case "2803_A": // 即时结算模式
                    JObject mode = new JObject(new JProperty("admdvs", Program.Str(input, "data.admdvs")), new JProperty("clr_ym", Program.Str(input, "data.clr_ym")), new JProperty("cycl_type", "1"));
                    return Program.CenterOk(new JObject(new JProperty("data", new JArray(mode))));
                case "2804_A": // 清算申请查询
                    return Clearings((JObject)input["data"]);
                case "5203": // 结算信息查询
                case "5601_A": // 结算单：门诊、住院
                case "5601_B":
                    return HeldSettlement(funNO, input);
                default:
                    if (IsCatalogue(funNO)) return Catalogue(funNO, input);
                    return Program.CenterFail("stand-in does not serve " + funNO);
            }
        }

        private JObject SignIn()
        {
            JObject signinoutb = new JObject();
            signinoutb.Add("sign_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            signinoutb.Add("sign_no", DateTime.Now.ToString("yyyyMMddHHmmss") + (++signSeq).ToString("D6"));
            JObject output = new JObject();
            output.Add("signinoutb", signinoutb);
            return Program.CenterOk(output);
        }

        /// <summary>1301..1321</summary>
        private static bool IsCatalogue(string funNO)
        {
            int n;
            return int.TryParse(funNO, out n) && n >= 1301 && n <= 1321;
        }

        /// <summary>The name of the zip that 9102 then serves: "funNO_ver.txt.zip".</summary>
        private JObject Catalogue(string funNO, JObject input)
        {
            string ver = Program.Str(input, "data.ver");
            string name = funNO + "_" + (ver != "" ? ver : DateTime.Now.ToString("yyyyMMdd")) + ".txt";
            JObject output = new JObject();
            output.Add("file_qury_no", name);
            output.Add("filename", name + ".zip");
            return Program.CenterOk(output);
        }

        /// <summary>A zip holding one text file named as the zip less ".zip": the catalogue's rows, tab-separated.</summary>
        private object DownloadFile(JObject input)
        {
            string filename = Program.Str(input, "fsDownloadIn.filename");
            string funNO = filename.Split('_')[0];
            if (!filename.EndsWith(".zip") || !IsCatalogue(funNO))
                return Program.CenterFail("文件不存在：" + filename);
            StringBuilder text = new StringBuilder();
            foreach (JArray row in (Program.Data("catalogue.json")["rows"][funNO] as JArray) ?? new JArray())
                text.Append(string.Join("\t", row.Select(v => v.ToString()))).Append("\n");
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(filename.Substring(0, filename.Length - 4)).Open(), new UTF8Encoding(false)))
                    w.Write(text.ToString());
                return ms.ToArray();
            }
        }

        /// <summary>output.list of one dictionary type; an unknown type gives an empty list.</summary>
        private JObject Dictionary(JObject input)
        {
            string type = Program.Str(input, "data.type");
            JArray list = new JArray();
            JObject values = Program.Data("dict.json")["types"][type] as JObject;
            int sort = 0;
            foreach (JProperty v in values == null ? Enumerable.Empty<JProperty>() : values.Properties())
            {
                JObject item = new JObject();
                item.Add("type", type);
                item.Add("label", v.Value);
                item.Add("value", v.Name);
                item.Add("sort", ++sort);
                item.Add("vali_flag", "1");
                list.Add(item);
            }
            JObject output = new JObject();
            output.Add("list", list);
            return Program.CenterOk(output);
        }

        /// <summary>
        /// The person of the credential: 01 electronic voucher code, 02 ID number, 03 social-security
        /// card string "card_no|card_sn|id_no|name|insuplc_admdvs|issue_date" (by its id_no).
        /// </summary>
        private JObject Person(JObject input)
        {
            string type = Program.Str(input, "data.mdtrt_cert_type");
            string no = Program.Str(input, "data.mdtrt_cert_no");
            string certno = Program.Str(input, "data.certno");
            foreach (JObject person in Program.Data("persons.json")["persons"])
            {
                string id = Program.Str(person, "baseinfo.certno");
                bool found = type == "01" ? no != "" && no == Program.Str(person, "ec_code")
                    : type == "02" ? (no != "" ? no : certno) == id
                    : type == "03" ? no.Split('|').Length > 2 && no.Split('|')[2] == id
                    : false;
                if (!found) continue;
                JObject baseinfo = (JObject)person["baseinfo"].DeepClone();
                baseinfo["age"] = Age(Program.Str(baseinfo, "brdy"));
                JObject output = new JObject();
                output.Add("baseinfo", baseinfo);
                output.Add("insuinfo", person["insuinfo"]);
                output.Add("idetinfo", person["idetinfo"]);
                return Program.CenterOk(output);
            }
            return Program.CenterFail("未查询到人员信息");
        }

        /// <summary>A visit, valid and not discharged, with no fees: output.{node}.mdtrt_id.</summary>
        private JObject Register(string mdtrtID, string psnNo, string node)
        {
            JObject visit = new JObject(new JProperty("mdtrt_id", mdtrtID), new JProperty("psn_no", psnNo));
            db.Run("insert or replace into CenterVisit (mdtrt_id, psn_no, valid, dscg) values (@mdtrt_id, @psn_no, '1', '0')", visit, "mdtrt_id", "psn_no");
            db.Run("delete from CenterFee where mdtrt_id = @mdtrt_id", visit, "mdtrt_id");
            return Program.CenterOk(new JObject(new JProperty(node, visit)));
        }

        /// <summary>An update of the row with @id: an empty output when it changed one, else failText.</summary>
        private JObject Change(string sql, string id, string failText)
        {
            return db.Run(sql, new JObject(new JProperty("id", id)), "id") > 0 ? Program.CenterOk(new JObject()) : Program.CenterFail(failText);
        }

        /// <summary>
        /// Fee rows of valid visits, kept; output.result has a row for each, by the stand-in's plain
        /// rule all of it within the policy range.
        /// </summary>
        private JObject Fees(JObject input)
        {
            JArray result = new JArray();
            foreach (JObject fee in input["feedetail"])
            {
                if (db.Rows("select 1 from CenterVisit where mdtrt_id = @mdtrt_id and valid = '1'", fee, "mdtrt_id").Count == 0)
                    return Program.CenterFail(NoVisit + "：" + Program.Str(fee, "mdtrt_id"));
                db.Run("insert into CenterFee (mdtrt_id, feedetl_sn, chrg_bchno, amount) values (@mdtrt_id, @feedetl_sn, @chrg_bchno, @det_item_fee_sumamt)",
                    fee, "mdtrt_id", "feedetl_sn", "chrg_bchno", "det_item_fee_sumamt");
                JObject row = new JObject();
                foreach (string name in new[] { "feedetl_sn", "det_item_fee_sumamt", "cnt", "pric" }) row.Add(name, fee[name]);
                foreach (string name in new[] { "selfpay_prop", "fulamt_ownpay_amt", "overlmt_amt", "preselfpay_amt" }) row.Add(name, 0);
                row.Add("inscp_scp_amt", fee["det_item_fee_sumamt"]);
                row.Add("chrgitm_lv", "01");
                row.Add("med_chrgitm_type", "");
                result.Add(row);
            }
            return Program.CenterOk(new JObject(new JProperty("result", result)));
        }

        /// <summary>Drops the visit's fees whose key column has the given value, or all of them for "0000".</summary>
        private JObject CancelFees(JToken data, string key)
        {
            JObject p = new JObject(new JProperty("mdtrt_id", data["mdtrt_id"]), new JProperty("sn", data[key]));
            db.Run("delete from CenterFee where mdtrt_id = @mdtrt_id and (@sn = '0000' or " + key + " = @sn)", p, "mdtrt_id", "sn");
            return Program.CenterOk(new JObject());
        }

        /// <summary>
        /// The (pre-)settlement of a valid visit from the fees the center holds for it, by the
        /// stand-in's plain rule: the fund pays 70%, the personal account (acct_used_flag 1) what it
        /// can of the rest, cash the remainder. A settlement gets setl_id "JS" + mdtrt_id and is kept.
        /// </summary>
        private JObject Settle(JObject data, bool settle)
        {
            JArray visit = db.Rows("select psn_no from CenterVisit where mdtrt_id = @mdtrt_id and valid = '1'", data, "mdtrt_id");
            if (visit.Count == 0) return Program.CenterFail(NoVisit);
            decimal sum = db.Rows("select amount from CenterFee where mdtrt_id = @mdtrt_id", data, "mdtrt_id")
                .Sum(r => decimal.Parse((string)r["amount"], System.Globalization.CultureInfo.InvariantCulture));
            JObject person = Program.Data("persons.json")["persons"].Cast<JObject>().First(x => Program.Str(x, "baseinfo.psn_no") == (string)visit[0]["psn_no"]);
            JToken insu = person["insuinfo"].FirstOrDefault(i => Program.Str(i, "insutype") == Program.Str(data, "insutype")) ?? person["insuinfo"][0];
            decimal balc = (decimal)insu["balc"];
            decimal fund = Math.Round(sum * 0.7m, 2);
            decimal acct = Program.Str(data, "acct_used_flag") == "1" ? Math.Min(balc, sum - fund) : 0;
            JObject setlinfo = new JObject();
            if (settle) setlinfo.Add("setl_id", "JS" + Program.Str(data, "mdtrt_id"));
            setlinfo.Add("mdtrt_id", data["mdtrt_id"]);
            foreach (string name in new[] { "psn_no", "psn_name", "psn_cert_type", "certno", "gend", "naty", "brdy" }) setlinfo.Add(name, person["baseinfo"][name]);
            foreach (string name in new[] { "insutype", "psn_type", "cvlserv_flag" }) setlinfo.Add(name, insu[name]);
            setlinfo.Add("setl_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            foreach (string name in new[] { "mdtrt_cert_type", "med_type" }) setlinfo.Add(name, data[name]);
            setlinfo.Add("medfee_sumamt", sum);
            setlinfo.Add("inscp_scp_amt", sum);
            foreach (string name in new[] { "fulamt_ownpay_amt", "overlmt_selfpay", "preselfpay_amt", "act_pay_dedc", "cvlserv_pay", "hifes_pay", "hifmi_pay", "hifob_pay", "maf_pay", "oth_pay", "hosp_part_amt", "acct_mulaid_pay" })
                setlinfo.Add(name, 0m);
            setlinfo.Add("hifp_pay", fund);
            setlinfo.Add("fund_pay_sumamt", fund);
            setlinfo.Add("psn_part_amt", sum - fund);
            setlinfo.Add("acct_pay", acct);
            setlinfo.Add("psn_cash_pay", sum - fund - acct);
            setlinfo.Add("balc", balc - acct);
            setlinfo.Add("clr_optins", insu["insuplc_admdvs"]);
            setlinfo.Add("clr_way", "1");
            setlinfo.Add("clr_type", Program.Str(data, "med_type").StartsWith("2") ? "21" : "11");
            JObject detail = new JObject();
            detail.Add("fund_pay_type", Program.Str(insu, "insutype") + "100");
            detail.Add("fund_pay_type_name", "基本医疗保险统筹基金");
            detail.Add("inscp_scp_amt", sum);
            detail.Add("crt_payb_lmt_amt", 0m);
            detail.Add("fund_payamt", fund);
            detail.Add("setl_proc_info", "");
            if (settle)
                db.Run("insert or replace into CenterSetl (setl_id, mdtrt_id, valid, setlinfo) values (@setl_id, @mdtrt_id, '1', @setlinfo)",
                    new JObject(new JProperty("setl_id", setlinfo["setl_id"]), new JProperty("mdtrt_id", data["mdtrt_id"]), new JProperty("setlinfo", setlinfo)), "setl_id", "mdtrt_id", "setlinfo");
            return Program.CenterOk(new JObject(new JProperty("setlinfo", setlinfo), new JProperty("setldetail", new JArray(detail))));
        }

        /// <summary>A valid settlement reversed: output.setlinfo with its setl_id.</summary>
        private JObject CancelSettlement(JObject data)
        {
            if (db.Run("update CenterSetl set valid = '0' where setl_id = @setl_id and valid = '1'", data, "setl_id") == 0)
                return Program.CenterFail("获取到的就诊信息为无效状态，不能办理结算撤销业务");
            JObject setlinfo = new JObject();
            foreach (string name in new[] { "setl_id", "mdtrt_id", "psn_no" }) setlinfo.Add(name, data[name]);
            return Program.CenterOk(new JObject(new JProperty("setlinfo", setlinfo)));
        }

        /// <summary>The settlements it holds, as setlinfo objects with their valid flag.</summary>
        private JObject[] Settlements()
        {
            return db.Rows("select valid, setlinfo from CenterSetl", null)
                .Select(r => { JObject s = JObject.Parse((string)r["setlinfo"]); s["valid"] = r["valid"]; return s; }).ToArray();
        }

        private static decimal Amount(JToken jo, string name)
        {
            string text = Program.Str(jo, name);
            return text == "" ? 0 : decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        }

        private static JObject Statement(string optins, bool balanced, string text)
        {
            JObject stmtinfo = new JObject();
            stmtinfo.Add("setl_optins", optins);
            stmtinfo.Add("stmt_rslt", balanced ? "0" : "1");
            stmtinfo.Add("stmt_rslt_dscr", text);
            return Program.CenterOk(new JObject(new JProperty("stmtinfo", stmtinfo)));
        }

        /// <summary>
        /// The hospital's totals against the settlements it holds in the period, for the clearing
        /// organ, clearing type and insurance type where given: the valid ones summed, a cancelled
        /// one counted twice (the settlement and its reversal).
        /// </summary>
        private JObject CheckTotal(JObject data)
        {
            string begin = Program.Str(data, "stmt_begndate"), end = Program.Str(data, "stmt_enddate") + " 23:59:59";
            JObject[] setls = Settlements().Where(s => string.CompareOrdinal(Program.Str(s, "setl_time"), begin) >= 0 && string.CompareOrdinal(Program.Str(s, "setl_time"), end) <= 0
                && new[] { "clr_optins:setl_optins", "clr_type:clr_type", "insutype:insutype" }.All(k => Program.Str(data, k.Split(':')[1]) == "" || Program.Str(s, k.Split(':')[0]) == Program.Str(data, k.Split(':')[1]))).ToArray();
            JObject[] valid = setls.Where(s => Program.Str(s, "valid") == "1").ToArray();
            string diff = "";
            foreach (string name in new[] { "medfee_sumamt", "fund_pay_sumamt", "acct_pay" })
            {
                decimal center = valid.Sum(s => Amount(s, name));
                if (center != Amount(data, name)) diff += name + " 中心" + center + " 医院" + Amount(data, name) + "；";
            }
            int count = valid.Length + 2 * (setls.Length - valid.Length);
            if (count != (int)Amount(data, "fixmedins_setl_cnt")) diff += "fixmedins_setl_cnt 中心" + count + " 医院" + Program.Str(data, "fixmedins_setl_cnt") + "；";
            return Statement(Program.Str(data, "setl_optins"), diff == "", diff == "" ? "对账一致" : diff);
        }

        /// <summary>One settlement against the one it holds: the amounts and whether it is still valid.</summary>
        private JObject CheckOne(JObject data)
        {
            JObject setl = Settlements().FirstOrDefault(s => Program.Str(s, "setl_id") == Program.Str(data, "setl_id"));
            if (setl == null) return Statement("", false, "中心无此结算：" + Program.Str(data, "setl_id"));
            string diff = "";
            foreach (string name in new[] { "medfee_sumamt", "fund_pay_sumamt", "acct_pay" })
                if (Amount(setl, name) != Amount(data, name)) diff += name + " 中心" + Amount(setl, name) + " 医院" + Amount(data, name) + "；";
            if ((Program.Str(setl, "valid") == "1") != (Program.Str(data, "vali_flag") == "1")) diff += "中心结算" + (Program.Str(setl, "valid") == "1" ? "有效" : "已撤销") + "；";
            return Statement(Program.Str(setl, "clr_optins"), diff == "", diff == "" ? "对账一致" : diff);
        }

        /// <summary>A clearing application, kept: output.result.clr_appy_evt_id "QS" + organ + month + number.</summary>
        private JObject ApplyClearing(JObject data)
        {
            string id = "QS" + Program.Str(data, "clr_optins") + Program.Str(data, "setlym") + (db.Rows("select 1 from CenterClearing", null).Count + 1).ToString("D4");
            data["clr_appy_evt_id"] = id;
            db.Run("insert into CenterClearing (clr_appy_evt_id, valid, data) values (@clr_appy_evt_id, '1', @data)",
                new JObject(new JProperty("clr_appy_evt_id", id), new JProperty("data", data)), "clr_appy_evt_id", "data");
            return Program.CenterOk(new JObject(new JProperty("result", new JObject(new JProperty("clr_appy_evt_id", id)))));
        }

        /// <summary>The valid applications of a clearing organ and month, with type and way where given.</summary>
        private JObject Clearings(JObject query)
        {
            JArray rows = new JArray();
            foreach (JObject r in db.Rows("select data from CenterClearing where valid = '1'", null))
            {
                JObject a = JObject.Parse((string)r["data"]);
                if (Program.Str(a, "clr_optins") != Program.Str(query, "clr_optins") || Program.Str(a, "setlym") != Program.Str(query, "clr_ym")
                    || !Program.Str(a, "clr_type").StartsWith(Program.Str(query, "clr_type")) || !Program.Str(a, "clr_way").StartsWith(Program.Str(query, "clr_way").Trim()))
                    continue;
                JObject row = new JObject();
                foreach (string name in new[] { "clr_appy_evt_id", "clr_optins", "clr_type", "medfee_sumamt", "fund_appy_sum", "cash_payamt", "acct_pay", "begndate", "enddate" }) row.Add(name, a[name]);
                row.Add("fee_clr_id", "FQ" + a["clr_appy_evt_id"]);
                row.Add("clr_ym", a["setlym"]);
                row.Add("clr_psntime", a["psntime"]);
                row.Add("hi_agre_sumfee", a["med_sumfee"]);
                row.Add("clr_stas", "1");
                row.Add("vali_flag", "1");
                rows.Add(row);
            }
            return Program.CenterOk(new JObject(new JProperty("data", rows)));
        }

        /// <summary>
        /// A settlement the center holds: for 5203 its setlinfo, for 5601_A/5601_B its bill as a PDF.
        /// </summary>
        private object HeldSettlement(string funNO, JObject input)
        {
            JArray held = db.Rows("select setlinfo from CenterSetl where setl_id = @setl_id", input["data"] as JObject, "setl_id");
            if (held.Count == 0) return Program.CenterFail("未查询到结算信息：" + Program.Str(input, "data.setl_id"));
            JObject setlinfo = JObject.Parse((string)held[0]["setlinfo"]);
            return funNO == "5203" ? Program.CenterOk(new JObject(new JProperty("setlinfo", setlinfo))) : (object)Bill(setlinfo);
        }

        /// <summary>
        /// A one-page PDF, written by hand: the settlement's ids and amounts as lines of text in
        /// Helvetica, the person's name (not ASCII) as the document's title.
        /// </summary>
        private static byte[] Bill(JObject setlinfo)
        {
            StringBuilder text = new StringBuilder("BT /F1 12 Tf 50 790 Td 18 TL (Settlement bill) Tj");
            foreach (string name in new[] { "setl_id", "mdtrt_id", "psn_no", "setl_time", "medfee_sumamt", "fund_pay_sumamt", "acct_pay", "psn_cash_pay" })
                text.Append(" T* (" + name + ": " + Program.Str(setlinfo, name) + ") Tj");
            text.Append(" ET");
            string title = string.Concat(Encoding.BigEndianUnicode.GetBytes(Program.Str(setlinfo, "psn_name")).Select(b => b.ToString("X2")));
            string[] objects = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream",
                "<< /Title <FEFF" + title + "> >>" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            StringBuilder xref = new StringBuilder("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                xref.Append(pdf.Length.ToString("D10") + " 00000 n \n");
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int start = pdf.Length;
            pdf.Append(xref + "trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R /Info 6 0 R >>\nstartxref\n" + start + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        /// <summary>
        /// The rules broken by the orders in the input, by the stand-in's one rule: an order of 500 or
        /// more is to be checked; output.result is empty when no order breaks it.
        /// </summary>
        private JObject Audit(JObject input)
        {
            JArray details = new JArray();
            foreach (JToken patient in input.SelectTokens("data.patient_dtos[*]"))
                foreach (JToken encounter in patient["fsi_encounter_dtos"])
                    foreach (JToken order in encounter["fsi_order_dtos"])
                    {
                        if ((decimal)order["sumamt"] < 500) continue;
                        JObject detail = new JObject();
                        detail.Add("jrd_id", "JRD" + order["rx_id"]);
                        detail.Add("patn_id", patient["patn_id"]);
                        detail.Add("mdtrt_id", encounter["mdtrt_id"]);
                        detail.Add("rx_id", order["rx_id"]);
                        detail.Add("vola_amt", order["sumamt"]);
                        detail.Add("vola_item_type", "1");
                        details.Add(detail);
                    }
            JArray result = new JArray();
            if (details.Count > 0)
            {
                JObject rule = new JObject();
                rule.Add("jr_id", "JR" + Program.Str(input, "data.patient_dtos[0].curr_mdtrt_id"));
                rule.Add("rule_id", "R0500");
                rule.Add("rule_name", "单项费用达到500元，需核实收费依据");
                rule.Add("vola_cont", "单项费用达到500元");
                rule.Add("sev_deg", "1");
                rule.Add("judge_result_detail_dtos", details);
                result.Add(rule);
            }
            return Program.CenterOk(new JObject(new JProperty("result", result)));
        }

        private static int Age(string brdy)
        {
            DateTime birth = DateTime.ParseExact(brdy, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DateTime today = DateTime.Today;
            int age = today.Year - birth.Year;
            return birth.AddYears(age) > today ? age - 1 : age;
        }
    }
}
