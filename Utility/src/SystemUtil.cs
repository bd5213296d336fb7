using System;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace Utility
{
    /// <summary>
    /// 系统信息与重启
    /// </summary>
    public static class SystemUtil
    {
        /// <summary>
        /// MAC of the first working network card that is not loopback, as AA-BB-CC-DD-EE-FF; "" when there is none.
        /// </summary>
        public static string GetMacLocal()
        {
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length == 6)
                .OrderByDescending(n => n.OperationalStatus == OperationalStatus.Up)
                .FirstOrDefault();
            return nic == null ? string.Empty : string.Join("-", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
        }

        /// <summary>
        /// 操作系统版本
        /// </summary>
        public static string GetOSVersion()
        {
            return Environment.OSVersion.ToString();
        }

        /// <summary>
        /// 重启: starts the till again with the argument "auto" (auto-login) and ends this process.
        /// </summary>
        public static void Restart()
        {
            string exe = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).Location;
            Process.Start(new ProcessStartInfo(exe, "auto") { UseShellExecute = false });
            Environment.Exit(0);
        }
    }
}
