/*
 * Serves as the base for business-logic classes, giving them lazily loaded settings, signed HTTP
 * posting and transaction helpers. Many settings are read by key from the Ts_Local table through
 * GetLocalList, or from the parameter tables, using the database type named by the DbType app
 * setting. Many are also cached in static fields, so every instance in the process shares them
 * once loaded. Business-service calls go through WebPost<T>, which joins relative paths to
 * busin_url and signs with ticket. Member-service calls go through WebPost2<T>, which takes its
 * URL and key from GetCouponSysInfo, and that getter may itself call the business service first.
 */
using DAL;
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Utility;

namespace BLL
{
    public class BaseBLL
    {
        /// <summary>
        /// Shared logger: both posting helpers write each request and each non-empty reply here,
        /// and also any error message.
        /// </summary>
        protected static log4net.ILog Log = log4net.LogManager.GetLogger("SYSLOG");
        private static Model.Enums.FlagDbType _dbType;
        private static int _flag_industry = 0;
        private static int _pay_query_count = 0;

        protected static Model.Enums.FlagDbType dbType
        {
            get
            {
                // While the cached value equals Unknown, the DbType app setting is parsed again,
                // so the first read decides the database for all DAL objects built here.
                if (_dbType == Model.Enums.FlagDbType.Unknown)
                {
                    // A missing setting falls back to SQLITE; upper-casing lets a lowercase
                    // setting match, and a name not in FlagDbType makes Enum.Parse throw.
                    string dbtype = ConfigurationManager.AppSettings["DbType"] ?? "SQLITE";
                    _dbType = (Model.Enums.FlagDbType)Enum.Parse(typeof(Model.Enums.FlagDbType), dbtype.ToUpper());
                }
                return _dbType;
            }
        }
        private static string _mac;
        /// <summary>
        /// mac
        /// </summary>
        protected string mac
        {
            get
            {
                // Looked up from the local machine on first read; the setter overrides it for
                // every instance, and setting null or empty makes the next read look it up again.
                if (string.IsNullOrEmpty(_mac))
                {
                    _mac = Utility.SystemUtil.GetMacLocal();
                }
                return _mac;
            }
            set
            {
                _mac = value;
            }
        }
        private static string _id_masteruser;
        /// <summary>
        /// 连锁店ID
        /// </summary>
        protected string id_masteruser
        {
            get
            {
                // An empty result is not kept, so a missing id_masteruser key is queried again on
                // every read; the other string settings below follow the same rule.
                if (string.IsNullOrEmpty(_id_masteruser))
                {
                    _id_masteruser = GetLocalList("id_masteruser");
                }
                return _id_masteruser;
            }
        }
        private static string _id_shop;
        /// <summary>
        /// 门店Id
        /// </summary>
        protected string id_shop
        {
            get
            {
                if (string.IsNullOrEmpty(_id_shop))
                {
                    _id_shop = GetLocalList("id_shop");
                }
                return _id_shop;
            }
        }
        protected Model.Tb_Shop shop
        {
            get
            {
                // Not cached: every read of shop, mc_shop or bm_shop runs a new query by id_shop,
                // including the one inside BuildBillNumber.
                return new Tb_ShopDAL(dbType).GetItem(new { id = id_shop });
            }
        }
        protected string mc_shop
        {
            get
            {
                return shop.mc;
            }
        }
        protected string bm_shop
        {
            get
            {
                return shop.bm;
            }
        }
        private static string _id_shop_master;
        protected string id_shop_master
        {
            get
            {
                if (string.IsNullOrEmpty(_id_shop_master))
                {
                    _id_shop_master = GetLocalList("id_shop_master");
                }
                return _id_shop_master;
            }
        }
        private static string _id_user;
        /// <summary>
        /// 操作员
        /// </summary>
        protected string id_user
        {
            get
            {
                if (string.IsNullOrEmpty(_id_user))
                {
                    // Depends on LogonModel.user having been set; the first id read is kept for
                    // the process, even if LogonModel.user changes later.
                    _id_user = LogonModel.user.id;
                }
                return _id_user;
            }
        }
        /// <summary>
        /// 0、百货 1、书店 2、服装
        /// </summary>
        protected int flag_industry
        {
            get
            {
                // Zero doubles as the unset marker, so a stored 0 or a value that does not parse
                // is read from Ts_Local again on every access.
                if (_flag_industry == 0)
                {
                    int aux;
                    int.TryParse(GetLocalList("flag_industry"), out aux);
                    _flag_industry = aux;
                }
                return _flag_industry;
            }
        }

        private static string _ticket;
        /// <summary>
        /// ticket
        /// </summary>
        protected string ticket
        {
            get
            {
                if (string.IsNullOrEmpty(_ticket))
                {
                    _ticket = GetLocalList("ticket");
                }
                return _ticket;
            }
        }

        /// <summary>
        /// Filled by GetCouponSysInfo; appid, appkey and membersysurl all read through that getter,
        /// so the first of them to be read may trigger a service call.
        /// </summary>
        private static Model.CouponSysInfo _couponSysInfo;
        protected string appid
        {
            get
            {
                return GetCouponSysInfo.APPID;
            }
        }
        protected string appkey
        {
            get
            {
                return GetCouponSysInfo.APPKEY;
            }
        }
        protected string membersysurl
        {
            get
            {
                return GetCouponSysInfo.URL;
            }
        }
        protected string busin_url
        {
            get
            {
                string url = GetLocalList("busin_url");
                if (string.IsNullOrEmpty(url))
                {
                    url = GetLocalList("appserviceadress");
                }
                if (!string.IsNullOrEmpty(url) && !url.Contains("http"))
                {
                    url = "http://" + url;
                }
                return url;
            }
        }
        /// <summary>
        /// 自助收银
        /// </summary>
        protected string self_url
        {
            get
            {
                // Same prefix rule as busin_url, but an empty value falls back to the fixed
                // default address below instead of staying empty.
                string url = GetLocalList("selftstoreserviceadress");
                if (!string.IsNullOrEmpty(url) && !url.Contains("http"))
                {
                    url = "http://" + url;
                }
                else if (string.IsNullOrEmpty(url))
                {
                    url = "http://store.selfstore.example";
                }
                return url;
            }
        }
        private static string _pic_url;
        protected string pic_url
        {
            get
            {
                if (string.IsNullOrEmpty(_pic_url))
                {
                    _pic_url = GetLocalList("picserviceadress");
                }
                // The prefix is written into the cached field, so it is added once; later reads
                // already contain http and pass through unchanged.
                if (!string.IsNullOrEmpty(_pic_url) && !_pic_url.Contains("http"))
                {
                    _pic_url = "http://" + _pic_url;
                }
                return _pic_url;
            }
        }
        private static string _id_lszd;
        protected string id_lszd
        {
            get
            {
                if (string.IsNullOrEmpty(_id_lszd))
                {
                    _id_lszd = GetLocalList("id_lszd");
                }
                return _id_lszd;
            }
        }
        protected int pay_query_count
        {
            get
            {
                // Zero marks unset. With self_set_paywait at 30 or less, or unparsable, the count
                // is 5; with 60 it is 60 / 5 = 12.
                if (_pay_query_count == 0)
                {
                    int _self_set_paywait = 0;
                    int.TryParse(GetLocalList("self_set_paywait"), out _self_set_paywait);
                    if (_self_set_paywait <= 30)
                    {
                        _pay_query_count = 5;
                    }
                    else
                    {
                        _pay_query_count = _self_set_paywait / 5;
                    }
                    string query_count_param = GetLocalList("pay_query_count");
                    // A non-empty pay_query_count value overrides the derived count, so "8" gives
                    // 8; an unparsable value gives 0, which makes the next read derive it all
                    // again.
                    if (!string.IsNullOrEmpty(query_count_param))
                    {
                        int param_query_count = 0;
                        int.TryParse(query_count_param, out param_query_count);
                        _pay_query_count = param_query_count;
                    }
                }
                return _pay_query_count;
            }
        }
        protected string BuildBillNumber { get
            {
                // Random.Next(0, 999) yields 0 to 998, padded to three digits, so 7 becomes 007.
                // The result is the shop code, then the 15-digit timestamp down to milliseconds,
                // then those three digits.
                String n = new Random().Next(0, 999).ToString();
                n = n.PadLeft(3, '0');
                return bm_shop + DateTime.Now.ToString("yyMMddHHmmssfff") + n;
            }
        }
        private static string _id_lsjb;
        protected string id_lsjb
        {
            get
            {
                // A new GUID is created on first read and reused until the setter replaces it;
                // setting null makes the next read create a fresh one.
                if (_id_lsjb == null)
                    _id_lsjb = Guid.NewGuid().ToString();
                return _id_lsjb;
            }
            set { _id_lsjb = value; }
        }
        private static int _sl_digit = 0;
        /// <summary>
        /// 数量小数位 默认3
        /// </summary>
        public int sl_digit
        {
            get
            {
                if (_sl_digit == 0)
                {
                    int aux;
                    // Reads the whole Ts_Parm table and takes the first sl_digit row; a missing
                    // row is replaced by an empty Ts_Parm, and a value that does not parse leaves
                    // 0, so the next read queries again. dj_digit and zk_digit below work the same
                    // way.
                    int.TryParse((new DAL.Ts_ParmDAL(dbType).Get().FirstOrDefault(d => d.parmcode == "sl_digit") ?? new Ts_Parm()).parmvalue, out aux);
                    _sl_digit = aux;
                }
                return _sl_digit;
            }
        }
        private static int _je_digit = 0;
        /// <summary>
        /// 金额小数位 默认2
        /// </summary>
        public int je_digit
        {
            get
            {
                // The parsed value is capped at 2, so 4 becomes 2 and 1 stays 1; a result of 0 is
                // treated as unset and re-read next time.
                if (_je_digit == 0)
                {
                    int aux;
                    int.TryParse((new DAL.Ts_ParmDAL(dbType).Get().FirstOrDefault(d => d.parmcode == "je_digit") ?? new Ts_Parm()).parmvalue, out aux);
                    //金额最大允许2位小数，如果访问服务器上的参数表为4 则会导致零售支付金额四舍五入变少
                    _je_digit = aux > 2 ? 2 : aux;
                }
                return _je_digit;
            }
        }
        private static int _dj_digit = 0;
        /// <summary>
        /// 单价小数位 默认2
        /// </summary>
        public int dj_digit
        {
            get
            {
                if (_dj_digit == 0)
                {
                    int aux;
                    int.TryParse((new DAL.Ts_ParmDAL(dbType).Get().FirstOrDefault(d => d.parmcode == "dj_digit") ?? new Ts_Parm()).parmvalue, out aux);
                    _dj_digit = aux;
                }
                return _dj_digit;
            }
        }
        private static int _zk_digit = 0;
        /// <summary>
        /// 折扣小数位 默认2
        /// </summary>
        public int zk_digit
        {
            get
            {
                if (_zk_digit == 0)
                {
                    int aux;
                    int.TryParse((new DAL.Ts_ParmDAL(dbType).Get().FirstOrDefault(d => d.parmcode == "zk_digit") ?? new Ts_Parm()).parmvalue, out aux);
                    _zk_digit = aux;
                }
                return _zk_digit;
            }
        }


        /// <summary>
        /// POST 实现接口
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected Model.BaseResult WebPost(string url, Dictionary<string, string> parameters)
        {
            // Always signed, with a timeout value of 30000. Never returns null, because a failed
            // call's default is replaced by an empty BaseResult.
            return WebPost<Model.BaseResult>(url, parameters, true, 30000) ?? new Model.BaseResult();
        }
        /// <summary>
        /// 实现调用POS服务
        /// </summary>
        /// <param name="url"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        protected Model.ServiceResult DoPost(string url, Dictionary<string, string> parameters)
        {
            return DoPost(url, parameters, true);
        }
        protected Model.ServiceResult DoPost(string url, Dictionary<string, string> parameters, bool sign)
        {
            return DoPost(url, parameters, sign, 30000);
        }
        protected Model.ServiceResult DoPost(string url, Dictionary<string, string> parameters, bool sign, int outtime)
        {
            // Every DoPost overload ends here; the null from a failed WebPost<T> becomes an empty
            // ServiceResult, so callers check State rather than null.
            return WebPost<Model.ServiceResult>(url, parameters, sign, outtime) ?? new Model.ServiceResult();
        }
        private T WebPost<T>(string url, Dictionary<string, string> parameters, bool sign, int outtime)
        {
            try
            {
                // A url containing http, which includes https, is used as given; anything else is
                // treated as a path and appended to busin_url.
                if (!url.ToLower().Contains("http") && !url.ToLower().Contains("https"))
                {
                    url = busin_url + url;
                }

                if (sign)
                {
                    // The signature is computed with ticket over the parameters before sign is
                    // added. Add changes the caller's dictionary and throws if it already holds a
                    // sign key, so reusing a dictionary for a second signed call ends in the catch
                    // below.
                    string sig = SignUtil.SignRequest(parameters, ticket);
                    parameters.Add("sign", sig);
                }
                Log.Info("     请求报文：" + url + "?" + HttpUtil.BuildQuery(parameters));
                string json = HttpUtil.Post(url, parameters, outtime);
                if (!string.IsNullOrEmpty(json))
                {
                    Log.Info("     返回报文：" + json + "\r");
                }
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception err)
            {
                // Network, signing and parsing failures are all logged and swallowed here, so
                // callers of WebPost<T> see only default(T).
                Log.Error(err.Message ?? "");
            }

            return default(T);
        }
        protected Model.BaseResult MemberPost(string url, Dictionary<string, string> parameters, bool sign)
        {

            return WebPost2<Model.BaseResult>(url, parameters, sign) ?? new Model.BaseResult();
        }
        protected Model.ServiceResult MemberPost(string url, Dictionary<string, string> parameters)
        {

            return WebPost2<Model.ServiceResult>(url, parameters, true) ?? new Model.ServiceResult();
        }
        private T WebPost2<T>(string url, Dictionary<string, string> parameters, bool sign)
        {
            try
            {
                if (!url.ToLower().Contains("http") && !url.ToLower().Contains("https"))
                {
                    // Reading membersysurl goes through GetCouponSysInfo, which may first make its
                    // own call to the business service.
                    url = membersysurl + url;
                }

                if (sign)
                {
                    // Member calls are signed with appkey through SignRequestForHySys, not with
                    // ticket as in WebPost<T>.
                    parameters.Add("sign", SignUtil.SignRequestForHySys(parameters, appkey));
                }

                if (!url.ToLower().Contains("http") && !url.ToLower().Contains("https"))
                {
                    // Covers a member URL stored without a scheme, which the first check would
                    // otherwise leave as a bare host.
                    url = "http://" + url;
                }

                Log.Info("     请求报文：" + url + "?" + HttpUtil.BuildQuery(parameters));
                string json = HttpUtil.Post(url, parameters, 30000);
                if (!string.IsNullOrEmpty(json))
                {
                    Log.Info("     返回报文：" + json + "\r");
                }
                return JsonConvert.DeserializeObject<T>(json);

            }
            catch (Exception err)
            {
                Log.Error(err.Message ?? "");
                // Unlike WebPost<T>, the error is rethrown after logging, so MemberPost callers
                // receive exceptions instead of an empty result.
                throw err;
            }
        }
        /// <summary>
        /// 事物处理 方法
        /// </summary>
        /// <param name="func"></param>
        /// <param name="dbType"></param>
        /// <param name="isolation"></param>
        /// <returns></returns>
        protected Model.BaseResult Transaction(Func<System.Data.IDbConnection, System.Data.IDbTransaction, Model.BaseResult> func
            , Model.Enums.FlagDbType dbType, System.Data.IsolationLevel isolation = System.Data.IsolationLevel.ReadCommitted)
        {

            // The dbType parameter hides the static property, so the caller chooses the database;
            // func receives the open connection and transaction, and isolation defaults to
            // ReadCommitted.
            DAL.BaseDAL<Model.BaseResult> dal = new DAL.BaseDAL<Model.BaseResult>(dbType, null, 300);

            return dal.ExecTransaction(func, isolation);
        }
        /// <summary>
        /// 事物处理 方法
        /// </summary>
        /// <param name="func"></param>
        /// <param name="dbType"></param>
        /// <param name="isolation"></param>
        /// <returns></returns>
        protected void Transaction(Action<System.Data.IDbConnection, System.Data.IDbTransaction> func
            , Model.Enums.FlagDbType dbType, System.Data.IsolationLevel isolation = System.Data.IsolationLevel.ReadCommitted)
        {
            DAL.BaseDAL<Model.BaseResult> dal = new DAL.BaseDAL<Model.BaseResult>(dbType, null, 300);

            // Same as the overload above for work that returns nothing; the outcome depends on
            // ExecTransaction.
            dal.ExecTransaction(func, isolation);
        }
        /// <summary>
        /// 获得Ts_Local表key对应的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected string GetLocalList(string key)
        {
            // Loads all Ts_Local rows and takes the first whose bm equals key; a missing key or a
            // null value both give an empty string, never null.
            return new Ts_LocalDAL(dbType).Get().FirstOrDefault(t => t.bm == key)?.value ?? string.Empty;
        }
        protected string GetParamList(string parmcode)
        {
            return new Ts_ParmDAL(dbType).Get().FirstOrDefault(t => t.parmcode == parmcode)?.parmvalue ?? string.Empty;
        }
        protected string GetParamShopList(string parmcode)
        {
            var paramList = new Ts_Parm_ShopDAL(dbType).Get();

            // A row for the current shop wins; if it is missing or empty, the row stored under
            // shop id "0" is used, and an empty string results if neither exists.
            string value = paramList.FirstOrDefault(t => t.parmcode == parmcode && t.id_shop == id_shop)?.parmvalue ?? string.Empty;
            if (string.IsNullOrEmpty(value))
            {
                value = paramList.FirstOrDefault(t => t.parmcode == parmcode && t.id_shop == "0")?.parmvalue ?? string.Empty;
            }
            return value;
        }
        protected string GetParamTerraceList(string parmcode)
        {
            return new Ts_Parm_TerraceDAL(dbType).Get().FirstOrDefault(t => t.parmcode == parmcode)?.parmvalue ?? string.Empty;
        }

        private CouponSysInfo GetCouponSysInfo {
            get {
                // The cache is built once per process, and again after a failed service request.
                // URL is taken from the terrace parameters, then from Ts_Local. If any of the three
                // values is empty, the service is asked and its reply is saved locally.
                if (_couponSysInfo == null)
                {
                    _couponSysInfo = new CouponSysInfo();
                    _couponSysInfo.URL = GetParamTerraceList("memberserviceadress");
                    if (string.IsNullOrEmpty(_couponSysInfo.URL))
                    {
                        _couponSysInfo.URL = GetLocalList("memberserviceadress");
                    }
                    _couponSysInfo.APPID = GetLocalList("appid");
                    _couponSysInfo.APPKEY = GetLocalList("appkey");
                    if (string.IsNullOrEmpty(_couponSysInfo.URL) || string.IsNullOrEmpty(_couponSysInfo.APPID)
                        || string.IsNullOrEmpty(_couponSysInfo.APPKEY))
                    {

                        // The request goes through DoPost, so it is signed with ticket and sent to
                        // busin_url rather than to the member service.
                        var dicPar = new System.Collections.Generic.Dictionary<string, string>() { { "id_masteruser", id_masteruser }, { "id_shop", id_shop } };
                        var serviceResult = DoPost(Utility.ApiUrl.GetMemberSysInfo, dicPar);
                        if (serviceResult.State == Model.ServiceState.Done)
                        {
                            // The reply replaces the partly filled object, and only a Done state
                            // does so.
                            _couponSysInfo = Utility.JsonConvert.DeserializeObject<CouponSysInfo>(serviceResult.Data.ToString());
                            List<Ts_Local> ListTslocal = new List<Ts_Local>() {
                                new Ts_Local{bm="memberserviceadress", value=_couponSysInfo.URL },
                                new Ts_Local{bm="appid", value=_couponSysInfo.APPID},
                                new Ts_Local{bm="appkey",value=_couponSysInfo.APPKEY }
                            };
                            // The reply's values are written to Ts_Local, so later processes find
                            // them through GetLocalList without calling the service.
                            new Ts_LocalDAL(dbType).AddRang(ListTslocal);
                        }
                        else
                        {
                            // On failure the partial values are returned but not kept, so the
                            // next read asks the service again.
                            var partial = _couponSysInfo;
                            _couponSysInfo = null;
                            return partial;
                        }
                    }
                }
                return _couponSysInfo;
            }
        }

        #region 电子秤
        private static string _dzc_bs = "";
        /// <summary>
        /// 重量标识
        /// </summary>
        protected string dzc_bs
        {
            get
            {
                // Scale settings follow the same empty-means-unset rule: a missing key is queried
                // again on every read.
                if (string.IsNullOrEmpty(_dzc_bs))
                {
                    _dzc_bs = GetLocalList("dzc_bs");
                }
                return _dzc_bs;
            }
        }

        private static string _barcode_type = "";
        /// <summary>
        /// 标识类型
        /// </summary>
        protected string barcode_type {
            get {
                if (string.IsNullOrEmpty(_barcode_type))
                {
                    _barcode_type = GetLocalList("barcode_type");
                }
                return _barcode_type;
            }
        }

        private static int _barcode_zl_digit = 0;
        /// <summary>
        /// 重量小数位
        /// </summary>
        protected int barcode_zl_digit {
            get {
                if (_barcode_zl_digit == 0)
                {
                    // TryParse writes straight into the static field; a failed parse stores 0,
                    // which counts as unset and is re-read next time, as in the other barcode
                    // digit settings.
                    int.TryParse(GetLocalList("barcode_zl_digit"), out _barcode_zl_digit);
                }
                return _barcode_zl_digit;
            }
        }
        private static int _barcode_sl_digit = 0;
        /// <summary>
        /// 数量小数位
        /// </summary>
        protected int barcode_sl_digit {
            get {
                if (_barcode_sl_digit == 0)
                {
                    int.TryParse(GetLocalList("barcode_sl_digit"), out _barcode_sl_digit);
                }
                return _barcode_sl_digit;
            }
        }
        private static int _barcode_dj_digit = 0;
        /// <summary>
        /// 单价小数位
        /// </summary>
        protected int barcode_dj_digit {
            get {
                if (_barcode_dj_digit == 0)
                {
                    int.TryParse(GetLocalList("barcode_dj_digit"), out _barcode_dj_digit);
                }
                return _barcode_dj_digit;
            }
        }
        private static int _barcode_je_digit = 0;
        /// <summary>
        /// 金额小数位
        /// </summary>
        protected int barcode_je_digit
        {
            get
            {
                if (_barcode_je_digit == 0)
                {
                    int.TryParse(GetLocalList("barcode_je_digit"), out _barcode_je_digit);
                }
                return _barcode_je_digit;
            }
        }

        private static string _barcode_13_tj = "0";
        /// <summary>
        /// 二维码转13位条形码标识
        /// </summary>
        protected string barcode_13_tj {
            get {
                // The unset marker here is "0", not empty: a missing key returns empty, which is
                // then kept for good, while a stored "0" is re-read on every access.
                if (_barcode_13_tj == "0")
                {
                    _barcode_13_tj = GetLocalList("barcode_13_tj");
                }
                return _barcode_13_tj;
            }
        }

        private static string _unit_type = "0";

        /// <summary>
        /// 商品称重时影响数量还是影响单价，
        /// </summary>
        protected string unit_type
        {
            get
            {
                // Same "0" marker rule as barcode_13_tj: an empty value is cached, while a stored
                // "0" is queried again each time.
                if (_unit_type == "0")
                {
                    _unit_type = GetLocalList("unit_type");
                }
                return _unit_type;
            }
        }
        #endregion
    }
}
