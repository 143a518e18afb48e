/*
 * Holds process-wide state in static fields of Global: the patient, interface settings, operator,
 * current environment and in-progress settlement values, shared by every caller with no
 * per-request copy. The log writers build an entry from a title and the in and out parameters,
 * then append it with a timestamp to a per-day file in a folder under curEvt.path, so that path
 * should be set before logging. CurrentEvent and Extension read switches from INSUConfigure.ini
 * under the same path on every access without caching, so edits to the file apply at the next
 * read.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;
using DordaVik.Common;

namespace DordaVik.Variables
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class Global
    {
        /// <summary>
        /// Each holder is created once when the type loads. Code that kept a reference to an
        /// earlier object still sees that object after the field is reassigned.
        /// </summary>
        public static Patients pat = new Patients();
        public static InterfaceInfo inf = new InterfaceInfo();
        public static User user = new User();
        public static CurrentEvent curEvt = new CurrentEvent();
        public static Settings Set = new Settings();
        /// <summary>
        /// Structs with no initializer, so until they are assigned their ip, url and authorization
        /// fields are null.
        /// </summary>
        public static IrisConfigue hisConfig;
        public static IrisConfigue insuConfig;
        public static string businessType = "";

        /// <summary>
        /// One lock serializes writes from all threads, across both log folders.
        /// </summary>
        private static readonly object logLock = new object();

        public static void writeLog(string content)
        {
            write("Log", content);
        }

        public static void writeLog(string title, string inParam, string outParam)
        {
            // An entry is the title, then the 入参 and 出参 lines, joined by CRLF.
            write("Log", title + "\r\n入参：" + inParam + "\r\n出参：" + outParam);
        }

        public static void writeLog_Iris(string content)
        {
            write("IrisLog", content);
        }

        public static void writeLog_Iris(string title, string inParam, string outParam)
        {
            write("IrisLog", title + "\r\n入参：" + inParam + "\r\n出参：" + outParam);
        }

        /// <summary>
        /// 写入插件目录下按日期命名的日志文件
        /// </summary>
        private static void write(string folder, string content)
        {
            // The try also wraps the lock, so any failure creating the folder or appending is
            // swallowed.
            try
            {
                lock (logLock)
                {
                    // A null path counts as empty, which puts the log folder under the current
                    // working directory.
                    string dir = Path.Combine(curEvt.path ?? "", folder);
                    Directory.CreateDirectory(dir);
                    // The file is named by date and each entry starts with the time to
                    // milliseconds, such as 14:05:09.123. A new file starts with a UTF-8 byte
                    // order mark.
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                        DateTime.Now.ToString("HH:mm:ss.fff") + " " + content + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch
            {
                // 日志失败不影响业务
            }
        }
    }

    /// <summary>
    /// HIS/医保平台连接账套
    /// </summary>
    public struct IrisConfigue
    {
        public string ip;
        public string url;
        public string authorization;
    }

    public class Card
    {
        public string SN = "";
        public string NO = "";
    }

    /// <summary>
    /// 患者信息
    /// </summary>
    public class Patients
    {
        public string admID = "";
        public int adm_Dr;
        public int admType;
        public string RYorCY = "";
        public string name = "";
        public string gend = "";
        public string brdy = "";
        public string naty = "";
        public string age = "";
        public string certType = "";
        public string certNO = "";
        public string mdtrtcertType = "";
        public string mdtrtcertNO = "";
        public string mdtrtarea_admvs = "";
        public string insuplc_admdvs = "";
        public string insuType = "";
        public string medType = "";
        public string psn_no = "";
        public string psn_type = "";
        public string psn_insu_date = "";
        public string psn_insu_stas = "";
        public string paus_insu_date = "";
        public string cvlserv_flag = "";
        public string balc = "";
        public string emp_name = "";
        public string mdtrtID = "";
        public string settlID = "";
        public string SettID_YBJSB = "";
        public string SettID_HISJSB = "";
        public string recordID = "";
        public string billID = "";
        public string disCode = "";
        public string disName = "";
        public string discDiagCode = "";
        public string discDiagName = "";
        public string DiseasecCode = "";
        public string DiseasecName = "";
        public bool bOtherProvLocal;
        /// <summary>
        /// card starts non-null, so card.SN and card.NO can be read without a check.
        /// </summary>
        public Card card = new Card();
    }

    public class User
    {
        public string ID = "";
        public string name = "";
        public string type = "";
        public string officeID = "";
        public string officeName = "";
    }

    /// <summary>
    /// 移动支付、处方流转等第三方接入参数
    /// </summary>
    public class ThirdPartyInfo
    {
        public string url = "";
        public string appid = "";
        public string ak = "";
        public string sk = "";
        /// <summary>
        /// Hex strings that EncryptHelper decodes on each call, so a malformed value fails only
        /// when a message is encrypted, signed or verified.
        /// </summary>
        public string secretKey = "";
        public string privateKey = "";
        public string publicKey = "";
        public string devSafeInfo = "";
    }

    /// <summary>
    /// 接口信息
    /// </summary>
    public class InterfaceInfo
    {
        public int hospitalDr;
        public int hisHospitalDr;
        public int interfaceDr;
        public string hospitalName = "";
        public string hospitalNO = "";
        public string hisHospCode = "";
        public string interfaceID = "";
        public string centerURL = "";
        public string centerURL2 = "";
        public string ecURL = "";
        public string cardURL = "";
        public string mobilePayURL = "";
        public string areaCode = "";
        public string dllName = "";
        public string version = "";
        public string signatureType = "";
        public string recivedSystem = "";
        public string AK = "";
        public string SK = "";
        public string dev_no = "";
        public string dev_safe_info = "";
        public string cainfo = "";
        /// <summary>
        /// MobilePay and PresCir are separate objects, so setting one never changes the other.
        /// </summary>
        public ThirdPartyInfo MobilePay = new ThirdPartyInfo();
        public ThirdPartyInfo PresCir = new ThirdPartyInfo();
    }

    /// <summary>
    /// INSUConfigure.ini 中 [Setting] 节的开关，未设置时为关
    /// </summary>
    public class Extension
    {
        /// <summary>
        /// Only a value equal to "1" turns this on; any other text, such as "true", leaves it off.
        /// </summary>
        public bool isOpenAnalysis
        {
            get { return CurrentEvent.setting("isOpenAnalysis") == "1"; }
        }
    }

    /// <summary>
    /// 当前运行环境
    /// </summary>
    public class CurrentEvent
    {
        public string path = "";
        public string mac = "";
        public string ip = "";
        public string URL = "";
        public string signno = "";
        /// <summary>
        /// No initializer, so jaSession stays null until assigned.
        /// </summary>
        public JArray jaSession;
        public Extension ext = new Extension();

        public bool enabledDebug
        {
            // A new IniFile is built and read on every get.
            get { return setting("enabledDebug") == "1"; }
        }

        internal static string setting(string key)
        {
            // Uses Global.curEvt.path, not this instance's path, so every CurrentEvent and
            // Extension reads the same file. An empty path gives "\INSUConfigure.ini", at the root
            // of the current drive.
            return new IniFile(Global.curEvt.path + "\\INSUConfigure.ini").ReadValue("Setting", key);
        }

        /// <summary>
        /// 未设置时为 defaultValue
        /// </summary>
        internal static string setting(string key, string defaultValue)
        {
            string value = setting(key);
            // Any empty result gives defaultValue, so a key that is present but blank also falls
            // back.
            return value != "" ? value : defaultValue;
        }
    }

    /// <summary>
    /// 业务过程中的设置值
    /// </summary>
    public class Settings
    {
        public string hisAdmTime = "";
        public string hisDischargeTime = "";
        public int hospitalizationsDays;
        public int hospitalizationsTimes;
        public string minpacunt_drug_trac_cnt = "";
        public string mcs_trac_cnt = "";
        public decimal fZFY;
        public decimal fZHZFJE;
        public decimal fYBZFJE;
        public string filePath = "";
    }

    public class Fees
    {
    }

    public class Settlements
    {
    }
}
