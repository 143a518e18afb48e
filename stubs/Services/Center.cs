// Stand-in for the insurance center: one answer per function number from the request's input and
// the center's own data (data/persons.json, data/dict.json, data/catalogue.json).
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
        private static int signSeq;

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

        private static int Age(string brdy)
        {
            DateTime birth = DateTime.ParseExact(brdy, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            DateTime today = DateTime.Today;
            int age = today.Year - birth.Year;
            return birth.AddYears(age) > today ? age - 1 : age;
        }
    }
}
