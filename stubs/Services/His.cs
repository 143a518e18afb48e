// Stand-in for the hospital's HIS web service: {"code":"...","params":[...]} answered from
// data/his.json (patients, their visits, diagnoses and fees by admission); what the plug-in hands
// back (registrations, settlements) it keeps in the HisInsuRecord table of the services' database.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace DordaVik.Services
{
    class His
    {
        private Platform db;

        public His(Platform db)
        {
            this.db = db;
            db.Run("create table if not exists HisInsuRecord (admID text, kind text, id text, body text, valid text, CreateTime text)", null);
        }

        public JObject Serve(string code, JObject p)
        {
            switch (code)
            {
                case "GetHisPatBaseInfo":
                    return PatBaseInfo(p);
                case "GetPatDiagnoses":
                    return Visit(p, pat => new JObject(new JProperty("mdtrtinfo", pat["mdtrtinfo"]), new JProperty("diseinfo", pat["diseinfo"])));
                case "GetHisFee":
                    return Visit(p, pat => new JObject(new JProperty("feedetail", Fees(pat))));
                case "GetInsuPatInfo":
                    return Visit(p, pat => AuditInput(p, pat));
                case "ReturnRegisterInfo":
                    return Keep(p, "register", "mdtrt_id", new JObject());
                case "CancleRegister":
                    return Drop(p, "register", "HIS 无该就诊的医保登记信息");
                case "PreSettlement":
                    return Keep(p, "presettlement", "setlinfo.mdtrt_id", new JObject());
                case "ReturnSettlementInfo":
                    return Keep(p, "settlement", "setlinfo.setl_id", new JObject(new JProperty("admID", p["admID"]),
                        new JProperty("invoiceNO", "FP" + Program.Str(p, "setlinfo.setl_id")), new JProperty("psn_cash_pay", p["setlinfo"]["psn_cash_pay"])));
                case "CancleSettlementInfo":
                    return Drop(p, "settlement", "HIS 无该就诊的有效医保结算");
                default:
                    return Program.Fail("HIS stand-in does not serve " + code);
            }
        }

        private JObject PatBaseInfo(JObject p)
        {
            JObject pat = Patient(p);
            if (pat == null) return Program.Fail("HIS 无此就诊记录：" + Program.Str(p, "admID"));
            JObject result = new JObject();
            result.Add("admID", pat["admID"]);
            result.Add("patName", pat["patName"]);
            result.Add("certNo", pat["certNo"]);
            return Program.Ok(result);
        }

        /// <summary>The patient of params[0].admID, or null.</summary>
        private JObject Patient(JObject p)
        {
            string admID = Program.Str(p, "admID");
            foreach (JObject pat in Program.Data("his.json")["patients"])
                if (Program.Str(pat, "admID") == admID) return pat;
            return null;
        }

        /// <summary>The answer made from the admission's visit data, or a failure when it has none.</summary>
        private JObject Visit(JObject p, System.Func<JObject, JObject> answer)
        {
            JObject pat = Patient(p);
            if (pat == null || pat["mdtrtinfo"] == null) return Program.Fail("HIS 无此就诊的诊疗信息：" + Program.Str(p, "admID"));
            return Program.Ok(answer(pat));
        }

        /// <summary>The admission's fee rows: item, count, price and amount, with the visit's department and doctor.</summary>
        private static JArray Fees(JObject pat)
        {
            JObject items = (JObject)Program.Data("his.json")["items"];
            JObject visit = (JObject)pat["mdtrtinfo"];
            JArray rows = new JArray();
            int sn = 0;
            foreach (JArray fee in pat["fees"])
            {
                JObject row = new JObject();
                row.Add("feedetl_sn", Program.Str(pat, "admID") + (++sn).ToString("D3"));
                row.Add("drord_no", "RX" + Program.Str(pat, "admID"));
                row.Add("rxno", "RX" + Program.Str(pat, "admID"));
                row.Add("fee_ocur_time", visit["begntime"]);
                row.Add("medins_list_codg", fee[0]);
                row.Add("medins_list_name", items[(string)fee[0]]);
                row.Add("cnt", fee[1]);
                row.Add("pric", fee[2]);
                row.Add("det_item_fee_sumamt", (decimal)fee[1] * (decimal)fee[2]);
                row.Add("bilg_dept_codg", visit["adm_dept_codg"]);
                row.Add("bilg_dept_name", visit["adm_dept_name"]);
                row.Add("bilg_dr_codg", visit["atddr_no"]);
                row.Add("bilg_dr_name", visit["chfpdr_name"]);
                row.Add("hosp_appr_flag", "1");
                rows.Add(row);
            }
            return rows;
        }

        /// <summary>
        /// The 3101/3102 input for the visit: its diagnoses and fee rows as orders, trig_scen the
        /// type asked for (1 outpatient registration, 2 outpatient charge, 5 inpatient orders, 9
        /// inpatient pre-settlement).
        /// </summary>
        private static JObject AuditInput(JObject p, JObject pat)
        {
            JObject encounter = new JObject();
            encounter.Add("mdtrt_id", p["mdtrt_id"]);
            encounter.Add("dscg_main_dise_codg", pat["mdtrtinfo"]["dscg_maindiag_code"]);
            encounter.Add("dscg_main_dise_name", pat["mdtrtinfo"]["dscg_maindiag_name"]);
            encounter.Add("fsi_diagnose_dtos", new JArray(pat["diseinfo"].Select(d => new JObject(
                new JProperty("dise_codg", d["diag_code"]), new JProperty("dise_name", d["diag_name"]), new JProperty("maindiag_flag", d["maindiag_flag"])))));
            encounter.Add("fsi_order_dtos", new JArray(Fees(pat).Select(f => new JObject(
                new JProperty("rx_id", f["feedetl_sn"]), new JProperty("hosplist_code", f["medins_list_codg"]), new JProperty("hosplist_name", f["medins_list_name"]),
                new JProperty("cnt", f["cnt"]), new JProperty("pric", f["pric"]), new JProperty("sumamt", f["det_item_fee_sumamt"])))));
            JObject patient = new JObject();
            patient.Add("patn_id", p["psn_no"]);
            patient.Add("patn_name", p["psn_name"]);
            patient.Add("poolarea", p["insuplc_admdvs"]);
            patient.Add("curr_mdtrt_id", p["mdtrt_id"]);
            patient.Add("fsi_encounter_dtos", new JArray(encounter));
            JObject data = new JObject();
            data.Add("patient_dtos", new JArray(patient));
            data.Add("rule_ids", new JArray());
            data.Add("task_id", "");
            data.Add("trig_scen", p["type"]);
            return new JObject(new JProperty("data", data));
        }

        /// <summary>Keeps p as the admission's valid record of the kind, in place of an earlier one.</summary>
        private JObject Keep(JObject p, string kind, string idPath, JObject result)
        {
            JObject rec = new JObject(new JProperty("admID", p["admID"]), new JProperty("kind", kind),
                new JProperty("id", Program.Str(p, idPath)), new JProperty("body", p.ToString(Newtonsoft.Json.Formatting.None)));
            db.Run("update HisInsuRecord set valid = '0' where admID = @admID and kind = @kind", rec, "admID", "kind");
            db.Run("insert into HisInsuRecord (admID, kind, id, body, valid, CreateTime) values (@admID, @kind, @id, @body, '1', datetime('now', 'localtime'))",
                rec, "admID", "kind", "id", "body");
            return Program.Ok(result);
        }

        /// <summary>Marks the admission's valid record of the kind cancelled.</summary>
        private JObject Drop(JObject p, string kind, string failText)
        {
            JObject rec = new JObject(new JProperty("admID", p["admID"]), new JProperty("kind", kind));
            return db.Run("update HisInsuRecord set valid = '0' where admID = @admID and kind = @kind and valid = '1'", rec, "admID", "kind") > 0
                ? Program.Ok(new JObject()) : Program.Fail(failText);
        }
    }
}
