/*
 * Decides whether to launch an external upgrade program. ExecUpdate records the update URL,
 * process file name and product name in the settings INI. It then compares the locally stored
 * version with the one configured for version_code. If they differ, it posts the product and
 * version to the upgrade service. Only when the service reports a newer version and the caller
 * supplied program bytes are those bytes written under the Update folder and started.
 */
using Model;
using Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace BLL
{
    public class SysUpdateBLL : BaseBLL
    {
        #region 升级程序
        /// <summary>
        /// 升级程序
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="version_code">对外版本编号</param>
        /// <returns></returns>
        public bool ExecUpdate(byte[] bytes, string version_code)
        {
            Log.Debug("     开始读取参数并写入配置");
            var upgradeUrl = "http://update.example/esb.axd/upgrade";
            var productName = Process.GetCurrentProcess().ProcessName;
            var fileName = Process.GetCurrentProcess().MainModule.FileName;
            var AllowKey = "YOUR_ALLOW_KEY";
            var ID = "YOUR_APP_ID";
            IniUtil ini = new IniUtil(PublicUtil.SettingIni);
            ini.SetValue("Update", "Url", upgradeUrl);
            ini.SetValue("Update", "FileName", fileName);
            ini.SetValue("Update", "ProductName", productName);
            // The INI Version takes priority; if it is empty, VersionUtil.upversion is used
            // instead. The chosen value is written back below, so later runs read it from the INI.
            var version = ini.GetValue("Update", "Version");
            if (string.IsNullOrEmpty(version))//不存在取当前程序文件版本
            {
                version = VersionUtil.upversion;
            }
            // Equal versions return true, the same value as a started upgrade, so true alone does
            // not mean an upgrade ran.
            if (GetParamTerraceList(version_code) == version)
            {
                Log.Info("     后台设置版本与当前版本一致不需要升级");
                return true;
            }
            ini.SetValue("Update", "Version", version);
            Dictionary<string, string> param = new Dictionary<string, string>()
            {
                {
                    "obj","{AllowKey:'"+AllowKey+"',ID:'"+ID+"',Soft:'[{bm_soft:\\'"+productName+"\\',version:\\'"+version+"\\'}]'}"
                }
            };
            Log.Info("     请求报文：" + upgradeUrl + "，产品：" + productName + "，版本：" + version);
            string ret = HttpUtil.Post(upgradeUrl, param, 10000);
            if (!string.IsNullOrEmpty(ret))
            {
                Log.Info("     返回报文：" + ret + "\r");
            }
            #region 解析非硬编码请求
            // An empty reply deserializes to null, which becomes a fresh ServiceResult so the
            // state check below runs instead of a null dereference.
            ServiceResult result = JsonConvert.DeserializeObject<ServiceResult>(ret) ?? new ServiceResult();
            if (result.State != ServiceState.Done)
            {
                return false;
            }
            var anonymousType = new { yw_url_all = "", ggl_url_all = "", sys_url_all = "", version_challenge = "", version_yw = "", version_ggl = "", version_sys = "", id_versions = "", version = "", upversion = "", reversion = "" };
            // Removing the square brackets turns a one-element JSON array such as [{...}] into a
            // single object that the anonymous template can read.
            var def = JsonConvert.DeserializeAnonymousType(result.Message.ToString().Replace("[", "").Replace("]", ""), anonymousType);
            #endregion
            // Both versions are parsed as 64-bit integers, so they must be numeric strings. For
            // example, local 20 against server 21 continues to the upgrade, while 21 against 21
            // returns false.
            if (Convert.ToInt64(version) >= Convert.ToInt64(def.version))
            {
                Log.Info("     当前版本：" + version + "服务器版本：" + def.version);
                return false;
            }
            Log.Info("     开始启动升级服务");
            // The upgrader is always written to Update\AuxiliaryToolUpdate.exe under the
            // application folder, replacing any earlier copy, and is started without waiting. Null
            // bytes return false even when a newer version exists.
            var processFile = AppDomain.CurrentDomain.BaseDirectory + "Update\\AuxiliaryToolUpdate.exe";
            if (bytes != null)
            {
                var path = AppDomain.CurrentDomain.BaseDirectory + "Update";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.WriteAllBytes(processFile, bytes);//生成升级程序
                Process.Start(processFile);
                return true;
            }
            return false;
        } 
        #endregion
    }
}
