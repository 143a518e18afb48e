// Stand-in for the insurance platform that stores DordaVik's records: {"code":"0901xxxx","params":[...]}
// answered from SQLite (Mono.Data.Sqlite), with the left(text, n) function that the plug-in's SQL uses.
using System;
using System.Globalization;
using System.Linq;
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
                default:
                    return Program.Fail("platform stand-in does not serve " + code);
            }
        }

        /// <summary>Rows under result.data; each named parameter is taken from p.</summary>
        public JObject Query(string sql, JObject p, params string[] names)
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
            JObject result = new JObject();
            result.Add("data", rows);
            return Program.Ok(result);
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
