/*
 * Gets a MAC address and an IPv4 address for this machine, and looks up per-function URLs in
 * INSUConfigure.ini under the plug-in path.
 */
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using DordaVik.Variables;

namespace DordaVik.Common
{
    /// <summary>
    /// 本机信息
    /// </summary>
    class ComputerInfo
    {
        public string GetMAC()
        {
            // Uses the first non-loopback adapter that has a hardware address; its bytes become
            // uppercase hex pairs joined by dashes, and no such adapter gives an empty string.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? "" : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        public string GetIP()
        {
            IPAddress ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return ip == null ? "127.0.0.1" : ip.ToString();
        }

        /// <summary>
        /// 获取功能号对应的医保URL（INSUConfigure.ini 的 [FunURL] 节）
        /// </summary>
        public string getFunNoInsuURL(string funNO)
        {
            return new IniFile(Global.curEvt.path + "\\INSUConfigure.ini").ReadValue("FunURL", funNO);
        }
    }
}
