/*
 * Static helpers that pick one field out of a delimited string and unpack a zip archive into a
 * folder.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace DordaVik.Common
{
    class tools
    {
        /// <summary>
        /// 按分隔符拆分后取第 index 段（从 0 开始），不足时返回空串
        /// </summary>
        public static string getDestPosStrBySpliter(string text, int index, string spliter)
        {
            // Null text is treated as empty and empty fields are kept, so "a||b" split on "|"
            // gives "b" at index 2 and "" at index 5.
            string[] parts = (text ?? "").Split(new string[] { spliter }, StringSplitOptions.None);
            return index < parts.Length ? parts[index] : "";
        }

        /// <summary>
        /// 解压 zip 文件到目录，已存在的文件被覆盖
        /// </summary>
        public static int ExtractFile(string zipPath, string folder, out string error)
        {
            error = "";
            try
            {
                Directory.CreateDirectory(folder);
                using (ZipArchive zip = ZipFile.OpenRead(zipPath))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // Entries with an empty Name are folder entries and are skipped; files
                        // replace existing ones, and any exception returns -1 with its message in
                        // error.
                        if (entry.Name == "") continue;
                        entry.ExtractToFile(Path.Combine(folder, entry.FullName), true);
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                error = "解压文件异常：" + ex.Message;
                return -1;
            }
        }
    }
}
