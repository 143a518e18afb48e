// Stand-in for the insurance platform that stores DordaVik's records: {"code":"0901xxxx","params":[...]}
// answered from SQLite (Mono.Data.Sqlite), with the left(text, n) function that the plug-in's SQL uses.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DordaVik.Services
{
    // LEFT is an SQLite join keyword, so a bare left( is a syntax error: the SQL must call it quoted, "left"(x, 4).
    [SqliteFunction(Name = "left", Arguments = 2, FuncType = FunctionType.Scalar)]
    class LeftFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            if (args[0] == null || args[0] is DBNull) return null;
            string s = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            int n = Math.Max(0, Convert.ToInt32(args[1]));
            return n >= s.Length ? s : s.Substring(0, n);
        }
    }

    class Platform
    {
        private SqliteConnection conn;

        public Platform(string dbFile)
        {
            SqliteFunction.RegisterFunction(typeof(LeftFunction));
            conn = new SqliteConnection("Data Source=" + dbFile + ";Version=3");
            conn.Open();
            Execute("create table if not exists SignRecord (HospitalDr text, InterfaceDr text, OperatorNO text, OperatorName text, SignDate text, MAC text, IP text, SignNo text, updateUserID text, CreateTime text)");
            Execute("create table if not exists CenterLog (HospitalDr text, InterfaceDr text, updateUserID text, psn_no text, inParam text, outParam text, inParamPlain text, outParamPlain text, CreateTime text)");
            Table("PatCurInsuInfo", "HospitalDr InterfaceDr updateUserID Adm_Dr MdtrtID psn_no psn_name psn_cert_type certno gend brdy insutype psn_type psn_insu_stas insuplc_admdvs balc emp_name mdtrt_cert_type mdtrt_cert_no psn_idet_type");
            Table("MedInsuRegister", "HospitalDr InterfaceDr updateUserID Adm_Dr MdtrtID PersonnelNO PatientName Type ValidFlag RegState MedicalType InsuType CertificateType CertificateNO InsuranceAreaCode DiseasecCode DiseasecName inParam outParam");
            Table("MedInsuFee", "HospitalDr InterfaceDr updateUserID Adm_Dr mdtrt_id psn_no chrg_bchno med_type feedetl_sn medins_list_codg medins_list_name med_list_codg cnt pric det_item_fee_sumamt fee_ocur_time selfpay_prop fulamt_ownpay_amt overlmt_amt preselfpay_amt inscp_scp_amt chrgitm_lv med_chrgitm_type");
            Table("ItemMapping", "HisCode InsuCode");
            Table("BS_MedInsuSettlement", "Hospital_Dr Interface_Dr updateUserID Adm_Dr AdmID admType SettlementID MdtrtID PersonnelNO PatientName InsuranceType PersonType SettlementTime MedicalType"
                + " Sumamt OwnPayAmount ActualPayDeductible OverLimitAmount PreSelfPayAmount InPolicyRangeAmount CivilserviceAllowancePay SeriousIllnessPay LargeExpensesSupplementPay MedicalAssistPay"
                + " HospitalPartAmount OtherPay FundPaySumamt PersonPaySumamt PersonCashPay Balance AccountPaySumamt AccountMutualAidAmount ClearingOrgan ClearingWay ClearingType"
                + " insuplc_admdvs InsuranceAreaCode ValidFlag BillType ReversalFlag CommercialRenFlag CommercialReimamt OccurTime");
            Table("BS_MedInsuClearingRecord", "Hosp_Dr Interface_Dr InterfaceDr ApplyID OccurTime ClrWay ClrType ClearYearMonth PersonTime Sumamt MedAcceptSumamt FundPay CashPay AccountPay"
                + " Begndate Enddate OthPlcFlag ValidFlag Operator InsuBusinessID");
            Table("BS_MedInsuSettlementDetail", "Hospital_Dr Interface_Dr updateUserID SettlementID MdtrtID fund_pay_type fund_pay_type_name inscp_scp_amt crt_payb_lmt_amt fund_payamt setl_proc_info OccurTime");
            if (Rows("select 1 from ItemMapping", null).Count == 0)
                foreach (JProperty m in ((JObject)Program.Data("mapping.json")["mapping"]).Properties())
                    Run("insert into ItemMapping (HisCode, InsuCode) values (@Name, @Value)", new JObject(new JProperty("Name", m.Name), new JProperty("Value", m.Value)), "Name", "Value");
        }

        public JObject Serve(string code, JObject p)
        {
            switch (code)
            {
                case "09010001":
                    return Query("select HospitalDr, InterfaceDr, OperatorNO, OperatorName, SignDate, MAC, IP, SignNo, CreateTime from SignRecord"
                        + " where HospitalDr = @HospitalDr and InterfaceDr = @InterfaceDr and OperatorNO = @OperatorNO and SignDate = @SignDate order by rowid desc",
                        p, "HospitalDr", "InterfaceDr", "OperatorNO", "SignDate");
                case "09010002":
                    return Insert("SignRecord", p, "HospitalDr", "InterfaceDr", "OperatorNO", "OperatorName", "SignDate", "MAC", "IP", "SignNo", "updateUserID");
                case "09010021":
                    return Insert("CenterLog", p, "HospitalDr", "InterfaceDr", "updateUserID", "psn_no", "inParam", "outParam", "inParamPlain", "outParamPlain");
                case "09010054":
                    return CodeNames((JObject)p["output"]);
                case "09010030": // 患者本次就诊的参保信息
                    return InsertRow("PatCurInsuInfo", p);
                case "09010031": // 登记：中心替身的就诊号由入参而来，同一就诊号再登记时，先前的登记和费用作废
                    Run("update MedInsuRegister set ValidFlag = '0' where MdtrtID = @MdtrtID", p, "MdtrtID");
                    Run("delete from MedInsuFee where mdtrt_id = @MdtrtID", p, "MdtrtID");
                    return InsertRow("MedInsuRegister", p);
                case "09010032": // 取消登记
                    Run("update MedInsuRegister set ValidFlag = '0', RegState = '0' where " + Register, p, RegisterKeys);
                    return Program.Ok(new JObject());
                case "09010033": // 有效的登记
                    JArray reg = Rows("select * from MedInsuRegister where ValidFlag = '1' and " + Register + " order by ID desc", p, RegisterKeys);
                    return reg.Count == 0 ? Program.Fail("云医保平台无该就诊的有效登记信息") : Program.Ok(new JObject(new JProperty("data", reg[0])));
                case "09010034": // 删除就诊的费用
                    Run("delete from MedInsuFee where HospitalDr = @HospitalDr and InterfaceDr = @InterfaceDr and mdtrt_id = @MdtrtID", p, "HospitalDr", "InterfaceDr", "MdtrtID");
                    return Program.Ok(new JObject());
                case "09010035": // 保存上传的费用
                    return InsertRows("MedInsuFee", p);
                case "09010036": // 中心对每条费用的返回
                    string[] cols = { "selfpay_prop", "fulamt_ownpay_amt", "overlmt_amt", "preselfpay_amt", "inscp_scp_amt", "chrgitm_lv", "med_chrgitm_type" };
                    foreach (JObject row in p["rows"])
                    {
                        row["MdtrtID"] = p["MdtrtID"];
                        Run("update MedInsuFee set " + string.Join(", ", cols.Select(c => c + " = @" + c)) + " where mdtrt_id = @MdtrtID and feedetl_sn = @feedetl_sn",
                            row, cols.Concat(new[] { "MdtrtID", "feedetl_sn" }).ToArray());
                    }
                    return Program.Ok(new JObject());
                case "09010037":
                    return InsuCodes(p);
                case "09010038": // 就诊的费用汇总，无费用时各项为空
                    JArray sum = Rows("select round(sum(det_item_fee_sumamt), 2) as Sumamt, round(sum(fulamt_ownpay_amt), 2) as FullOwnPayAmount,"
                        + " round(sum(overlmt_amt), 2) as OverLimitAmount, round(sum(preselfpay_amt), 2) as PreSelfPayAmount"
                        + " from MedInsuFee where HospitalDr = @HospitalDr and InterfaceDr = @InterfaceDr and mdtrt_id = @MdtrtID", p, "HospitalDr", "InterfaceDr", "MdtrtID");
                    return Program.Ok(new JObject(new JProperty("data", sum[0])));
                case "09010039": // 预结算和就诊的费用项目
                    JObject shown = (JObject)p["output"].DeepClone();
                    shown.Add("items", Rows("select medins_list_name as 项目名称, med_list_codg as 医保编码, cnt as 数量, pric as 单价, det_item_fee_sumamt as 金额 from MedInsuFee where mdtrt_id = @MdtrtID", p, "MdtrtID"));
                    return Program.Ok(shown);
                case "09010040": // 结算单：中心替身的结算号由就诊号而来，同号的旧记录让位
                    Run("delete from BS_MedInsuSettlement where SettlementID = @SettlementID", p, "SettlementID");
                    return InsertRow("BS_MedInsuSettlement", p);
                case "09010041": // 结算的基金分项
                    Run("delete from BS_MedInsuSettlementDetail where SettlementID = @SettlementID", p, "SettlementID");
                    return InsertRows("BS_MedInsuSettlementDetail", p);
                case "09010042": // 作废结算单，记冲销单
                    JArray setl = Rows("select * from BS_MedInsuSettlement where SettlementID = @SettlementID and BillType = '1' and ValidFlag = '1'", p, "SettlementID");
                    if (setl.Count == 0) return Program.Fail("云医保平台无该结算的有效记录：" + Program.Str(p, "SettlementID"));
                    Run("update BS_MedInsuSettlement set ValidFlag = '0' where SettlementID = @SettlementID and BillType = '1'", p, "SettlementID");
                    JObject reversal = (JObject)setl[0];
                    foreach (string name in new[] { "updateUserID", "OccurTime" }) reversal[name] = p[name];
                    reversal["BillType"] = -1;
                    reversal["ValidFlag"] = 0;
                    return InsertRow("BS_MedInsuSettlement", reversal);
                case "09010044": // 按中心的结算信息更新该就诊的有效结算单：p 中是表列的各项
                    string[] changed = Columns("BS_MedInsuSettlement", p).Where(n => n != "SettlementID" && n != "AdmID").ToArray();
                    if (Run("update BS_MedInsuSettlement set " + string.Join(", ", changed.Select(c => c + " = @" + c))
                        + " where SettlementID = @SettlementID and AdmID = @AdmID and BillType = '1' and ValidFlag = '1'", p, changed.Concat(new[] { "SettlementID", "AdmID" }).ToArray()) == 0)
                        return Program.Fail("云医保平台无该就诊该结算的有效记录：" + Program.Str(p, "SettlementID"));
                    return Program.Ok(new JObject());
                case "09010059": // 执行给定的 SQL，sqlParams 中的值作参数；LEFT 在 SQLite 中是关键字，left( 改为 "left"(
                case "09010061":
                case "09010068":
                case "09010069":
                    JObject values = p["sqlParams"] as JObject ?? new JObject();
                    return Query(Regex.Replace(Program.Str(p, "sqlStr"), @"\bleft\s*\(", "\"left\"(", RegexOptions.IgnoreCase), values, values.Properties().Select(v => v.Name).ToArray());
                case "09010067": // 清算记录，同一 ApplyID 的旧记录让位
                    if (p["HospitalDr"] != null) p["Hosp_Dr"] = p["HospitalDr"];
                    if (p["InterfaceDr"] != null) p["Interface_Dr"] = p["InterfaceDr"];
                    Run("delete from BS_MedInsuClearingRecord where ApplyID = @ApplyID", p, "ApplyID");
                    return InsertRow("BS_MedInsuClearingRecord", p);
                default:
                    return Program.Fail("platform stand-in does not serve " + code);
            }
        }

        private const string Register = "HospitalDr = @HospitalDr and InterfaceDr = @InterfaceDr and Adm_Dr = @Adm_Dr and MdtrtID = @MdtrtID and Type = @Type";
        private static readonly string[] RegisterKeys = { "HospitalDr", "InterfaceDr", "Adm_Dr", "MdtrtID", "Type" };

        /// <summary>
        /// The HIS fee rows with the insurance code that the mapping gives for medins_list_codg (the
        /// HIS item code) and the visit's mdtrt_id and psn_no; validFlag N where there is no mapping.
        /// </summary>
        private JObject InsuCodes(JObject p)
        {
            JArray data = new JArray();
            foreach (JObject fee in p["feedetail"])
            {
                JObject row = (JObject)fee.DeepClone();
                JArray map = Rows("select InsuCode from ItemMapping where HisCode = @medins_list_codg", row, "medins_list_codg");
                row["mdtrt_id"] = p["MdtrtID"];
                row["psn_no"] = p["psn_no"];
                row["med_list_codg"] = map.Count == 0 ? "" : map[0]["InsuCode"];
                row["validFlag"] = map.Count == 0 ? "N" : "Y";
                data.Add(row);
            }
            return Program.Ok(new JObject(new JProperty("data", data)));
        }

        /// <summary>Rows under result.data; each named parameter is taken from p.</summary>
        public JObject Query(string sql, JObject p, params string[] names)
        {
            JObject result = new JObject();
            result.Add("data", Rows(sql, p, names));
            return Program.Ok(result);
        }

        /// <summary>The rows of a query; each named parameter is taken from p.</summary>
        internal JArray Rows(string sql, JObject p, params string[] names)
        {
            JArray rows = new JArray();
            using (SqliteCommand cmd = Command(sql, p, names))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    JObject row = new JObject();
                    for (int i = 0; i < reader.FieldCount; i++)
                        row.Add(reader.GetName(i), reader.IsDBNull(i) ? JValue.CreateNull() : new JValue(reader.GetValue(i)));
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>Runs a statement; the number of rows it changed.</summary>
        internal int Run(string sql, JObject p, params string[] names)
        {
            using (SqliteCommand cmd = Command(sql, p, names)) return cmd.ExecuteNonQuery();
        }

        /// <summary>A table of text columns with an ID and a CreateTime.</summary>
        private void Table(string name, string columns)
        {
            Execute("create table if not exists " + name + " (ID integer primary key autoincrement, "
                + string.Join(", ", columns.Split(' ').Select(c => c + " text")) + ", CreateTime text)");
        }

        /// <summary>A row for each of p.rows, with the other values of p.</summary>
        private JObject InsertRows(string table, JObject p)
        {
            foreach (JObject row in p["rows"])
            {
                JObject values = (JObject)p.DeepClone();
                values.Remove("rows");
                values.Merge(row);
                InsertRow(table, values);
            }
            return Program.Ok(new JObject());
        }

        /// <summary>One row of those values in p that are columns of the table.</summary>
        private JObject InsertRow(string table, JObject p)
        {
            return Insert(table, p, Columns(table, p));
        }

        /// <summary>The columns of the table, ID and CreateTime left out, that have a value in p.</summary>
        private string[] Columns(string table, JObject p)
        {
            JArray columns = Rows("pragma table_info(" + table + ")", null);
            return columns.Select(c => (string)c["name"]).Where(n => n != "ID" && n != "CreateTime" && p[n] != null).ToArray();
        }

        /// <summary>One row of the named columns from p, with CreateTime now.</summary>
        public JObject Insert(string table, JObject p, params string[] names)
        {
            string sql = "insert into " + table + " (" + string.Join(", ", names) + ", CreateTime) values ("
                + string.Join(", ", names.Select(n => "@" + n)) + ", @CreateTime)";
            using (SqliteCommand cmd = Command(sql, p, names))
            {
                cmd.Parameters.AddWithValue("@CreateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                cmd.ExecuteNonQuery();
            }
            return Program.Ok(new JObject());
        }

        private SqliteCommand Command(string sql, JObject p, string[] names)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            foreach (string name in names)
                cmd.Parameters.AddWithValue("@" + name, Value(p[name]));
            return cmd;
        }

        /// <summary>Scalars as text, objects and arrays as JSON text, missing as NULL.</summary>
        private static object Value(JToken t)
        {
            if (t == null || t.Type == JTokenType.Null) return DBNull.Value;
            if (t is JValue) return ((JValue)t).ToString(CultureInfo.InvariantCulture);
            return t.ToString(Formatting.None);
        }

        public void Execute(string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, conn)) cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// The 1101 output with each code that the dictionary knows replaced by its name, in the same
        /// structure and array order; insuplc_admdvs has no dictionary and stays the area code.
        /// </summary>
        private JObject CodeNames(JObject output)
        {
            JObject types = (JObject)Program.Data("dict.json")["types"];
            JObject result = (JObject)output.DeepClone();
            Name(types, result["baseinfo"] as JObject);
            foreach (JToken row in (result["insuinfo"] as JArray) ?? new JArray()) Name(types, row as JObject);
            foreach (JToken row in (result["idetinfo"] as JArray) ?? new JArray()) Name(types, row as JObject);
            return Program.Ok(result);
        }

        private static void Name(JObject types, JObject row)
        {
            if (row == null) return;
            foreach (JProperty prop in row.Properties().ToList())
            {
                JObject type = types[prop.Name] as JObject;
                if (type == null || !(prop.Value is JValue)) continue;
                JToken name = type[prop.Value.ToString()];
                if (name != null) prop.Value = name.DeepClone();
            }
        }
    }
}
