using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Utility
{
    /// <summary>
    /// 版本号 of the running program (the exe, or this library when there is no exe, as in tests).
    /// </summary>
    public static class VersionUtil
    {
        private static Assembly Program => Assembly.GetEntryAssembly() ?? typeof(VersionUtil).Assembly;

        /// <summary>
        /// 程序版本 shown on the login form (assembly version, e.g. 1.0.0.0)
        /// </summary>
        public static string winversion => Program.GetName().Version.ToString();

        /// <summary>
        /// 程序文件版本, the update check's version when Setting.ini has none
        /// </summary>
        public static string upversion => FileVersionInfo.GetVersionInfo(Program.Location).FileVersion ?? winversion;

        /// <summary>
        /// 接口版本 sent to the back office and the pay gateway and kept in td_pos_1.softversion:
        /// "N" + the build hour of the program, yyyyMMddHH (e.g. N2023091317).
        /// </summary>
        public static string webversion => "N" + BuildStamp;

        /// <summary>
        /// 会员系统接口版本 of the self-checkout (Z = 自助), same stamp
        /// </summary>
        public static string zwebversion => "Z" + BuildStamp;

        private static string BuildStamp => File.GetLastWriteTime(Program.Location).ToString("yyyyMMddHH");
    }
}
