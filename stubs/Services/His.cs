// Stand-in for the hospital's HIS web service: {"code":"...","params":[...]} answered from
// data/his.json (patients by admission).
using Newtonsoft.Json.Linq;

namespace DordaVik.Services
{
    class His
    {
        public JObject Serve(string code, JObject p)
        {
            switch (code)
            {
                case "GetHisPatBaseInfo":
                    return PatBaseInfo(p);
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
    }
}
