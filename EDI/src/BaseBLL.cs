/*
 * Gives EDI business classes a shared logger, working paths, an upload packet, a data-service
 * client and settings read from the main database. The constructor creates the request folder,
 * then calls SetParams, which fills the setting fields in order. SetParams builds _MQDataService
 * only when posediadress is set; the constructor ignores its result, so on false the client stays
 * null.
 */
using System;
using System.IO;

namespace EDI
{
    /// <summary>
    /// EDI 业务基类：日志、中间数据库路径、上传数据包与数据服务客户端，以及从主数据库读取的设置
    /// </summary>
    public class BaseBLL
    {
        protected static log4net.ILog Log = log4net.LogManager.GetLogger("EDILOG");

        /// <summary>
        /// 中间数据库模板
        /// </summary>
        protected string poslitedb = AppDomain.CurrentDomain.BaseDirectory + @"Data\poslite.db";
        /// <summary>
        /// 压缩包所在目录
        /// </summary>
        protected string data_temp = AppDomain.CurrentDomain.BaseDirectory + @"data_temp";
        /// <summary>
        /// 被压缩的目录，内含中间数据库副本
        /// </summary>
        protected string data_temp_request = AppDomain.CurrentDomain.BaseDirectory + @"data_temp\request";
        /// <summary>
        /// 中间数据库副本
        /// </summary>
        protected string poslitedb_temp = AppDomain.CurrentDomain.BaseDirectory + @"data_temp\request\poslite.db";

        protected MQDataService.BinaryData _BinaryData = new MQDataService.BinaryData();
        /// <summary>
        /// Null until SetParams finds a posediadress.
        /// </summary>
        protected MQDataService.MQDataServiceClient _MQDataService;
        protected MainDbDAL mainDbDAL = new MainDbDAL();

        protected string appid;
        protected string appkey;
        protected string member_url;
        protected string mc_shop;
        protected string id_masteruser;
        protected string id_shop;

        public BaseBLL()
        {
            // CreateDirectory also creates data_temp as the parent, and does nothing when the
            // folder already exists.
            Directory.CreateDirectory(data_temp_request);
            SetParams();
        }

        /// <summary>
        /// 从主数据库读取设置（键与 BLL.BaseBLL 相同）和数据服务地址 ts_local posediadress；
        /// 没有数据服务地址或读取出错时返回 false
        /// </summary>
        protected bool SetParams()
        {
            try
            {
                id_masteruser = mainDbDAL.GetLocal("id_masteruser");
                id_shop = mainDbDAL.GetLocal("id_shop");
                // Depends on id_shop, read on the line above.
                mc_shop = mainDbDAL.GetShopName(id_shop);
                appid = mainDbDAL.GetLocal("appid");
                appkey = mainDbDAL.GetLocal("appkey");
                // The platform parameter wins, and the local setting is only the fallback.
                member_url = mainDbDAL.GetParmTerrace("memberserviceadress");
                if (string.IsNullOrEmpty(member_url))
                {
                    member_url = mainDbDAL.GetLocal("memberserviceadress");
                }
                if (!string.IsNullOrEmpty(member_url) && !member_url.Contains("http"))
                {
                    member_url = "http://" + member_url;
                }
                string posediadress = mainDbDAL.GetLocal("posediadress");
                if (string.IsNullOrEmpty(posediadress))
                {
                    Log.Info("     未设置数据服务地址(posediadress)");
                    // Settings read above stay set; only the client is skipped.
                    return false;
                }
                _MQDataService = new MQDataService.MQDataServiceClient(posediadress);
                return true;
            }
            catch (Exception exp)
            {
                // Fields read before the failing call keep their values, and later ones stay
                // unset.
                Log.Error("     读取EDI参数出错：" + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// 门店参数（ts_parm_shop，本门店优先，其次通用值）
        /// </summary>
        protected string GetParm(string parmcode)
        {
            // id_shop is null if SetParams failed before reading it.
            return mainDbDAL.GetParmShop(parmcode, id_shop);
        }
    }
}
