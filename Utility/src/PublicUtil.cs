using System;
using System.Collections.Generic;
using System.Configuration;
using Model;

namespace Utility
{
    /// <summary>
    /// 公共设置: file paths, the sign-in address and the pay gateway settings. The gateway values are
    /// read from App.config appSettings (UnifiedPayUrl, FaceAuthUrl, FacePayUrl, UnifiedPayKey,
    /// AgentID, DefaultFontName), so a run points them at its own host.
    /// </summary>
    public static class PublicUtil
    {
        private static string _ssoUrl;

        /// <summary>
        /// 配置文件 Setting.ini beside the exe
        /// </summary>
        public static string SettingIni => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setting.ini");

        /// <summary>
        /// 公共库 Data\yposmain.db
        /// </summary>
        public static string DbPath => System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Data\yposmain.db");

        /// <summary>
        /// 门店登录服务地址; until FrmHost/FrmLogin set it, the address kept in Setting.ini [Remember] Url.
        /// </summary>
        public static string SSOUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_ssoUrl))
                {
                    _ssoUrl = new IniUtil(SettingIni).GetValue("Remember", "Url").Replace("：", ":");
                }
                return _ssoUrl;
            }
            set { _ssoUrl = value; }
        }

        /// <summary>
        /// 界面字体
        /// </summary>
        public static string DefaultFontName => Setting("DefaultFontName", "微软雅黑");

        /// <summary>
        /// 聚合支付网关 (pay, orderquery, refund)
        /// </summary>
        public static string UnifiedPayUrl => Setting("UnifiedPayUrl", string.Empty);

        /// <summary>
        /// 刷脸凭证 (getfaceauth)
        /// </summary>
        public static string FaceAuthUrl => Setting("FaceAuthUrl", string.Empty);

        /// <summary>
        /// 刷脸支付 (facepay)
        /// </summary>
        public static string FacePayUrl => Setting("FacePayUrl", string.Empty);

        /// <summary>
        /// 聚合支付签名key
        /// </summary>
        public static string UnifiedPayKey => Setting("UnifiedPayKey", string.Empty);

        /// <summary>
        /// 聚合支付代理商ID
        /// </summary>
        public static string AgentID => Setting("AgentID", string.Empty);

        /// <summary>
        /// 小票打印模板 (PrinterBLL.GetTemplate)
        /// </summary>
        public static List<Ts_Print_Template> _Print_Templates { get; set; }

        private static string Setting(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }
    }
}
