/*
 * Builds a two-column Code/Name DataTable from one named array in CodeLists.json under the plug-in
 * path, and reads the file again on every call.
 */
using System.Data;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using DordaVik.Variables;

namespace DordaVik.Common
{
    /// <summary>
    /// 插件目录下 CodeLists.json 中的国家医保编码
    /// </summary>
    class CodeLists
    {
        /// <summary>
        /// 一类编码：Code、Name 两列
        /// </summary>
        public static DataTable Table(string name)
        {
            JObject lists = JObject.Parse(File.ReadAllText(Path.Combine(Global.curEvt.path, "CodeLists.json"), Encoding.UTF8));
            DataTable dt = new DataTable(name);
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            // Each element under the name is cast to a JArray, and its items 0 and 1 fill Code and
            // Name.
            foreach (JArray item in lists[name]) dt.Rows.Add((string)item[0], (string)item[1]);
            return dt;
        }
    }
}
