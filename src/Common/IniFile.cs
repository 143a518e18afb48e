/*
 * Reads single values from an INI file by scanning it as UTF-8 on every call, while remembering
 * the most recent [section] header.
 */
using System.IO;
using System.Text;

namespace DordaVik.Common
{
    /// <summary>
    /// 读取 INI 配置文件
    /// </summary>
    class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// 读取节点下的键值，文件、节或键不存在时返回空串
        /// </summary>
        public string ReadValue(string section, string key)
        {
            if (!File.Exists(path)) return "";
            string current = "";
            foreach (string raw in File.ReadAllLines(path, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                int pos = line.IndexOf('=');
                // A line counts only if its '=' is not the first character and the last seen
                // section matches; names are trimmed and compared case-sensitively, so the first
                // matching line wins.
                if (pos > 0 && current == section && line.Substring(0, pos).Trim() == key)
                    return line.Substring(pos + 1).Trim();
            }
            return "";
        }
    }
}
