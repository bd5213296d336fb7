/*
 * Validates a merchant's WeChat payment settings, then passes the request to the shared
 * IntegrationPayment routine. Pay reads the configuration list from the base class and uses only
 * entries with flag_type 5. It returns a failed BaseResult at the first missing requirement. When
 * every check passes, it writes the merchant number and shop codes into the caller's Hashtable,
 * changing it in place, and returns whatever IntegrationPayment produces.
 */
using Model;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using Utility;
namespace BLL
{
    public class WxPayBLL : BasePayBLL
    {

        #region 微信支付
        /// <summary>
        /// 微信支付
        /// </summary>
        /// <param name="ht">支付参数</param>
        /// <returns></returns>
        public override BaseResult Pay(Hashtable ht)
        {
            BaseResult result = new BaseResult() { Success = true };

            Log.Info("开始读取支付配置");
            var list = GetPayConfig();
            // A null list, or one with no flag_type 5 entries, means nothing is set up. Each
            // failure branch sets Success to false, adds one message, logs it and returns early.
            if (list == null || list.Where(d => d.flag_type == 5).Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未设置微信支付，请使用其他支付方式");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }

            // The method counts as enabled only when a pay_wx_is_use entry holds exactly "1". Any
            // other value, or no such entry, fails.
            if (list.Where(d => d.flag_type == 5 && d.parmcode == "pay_wx_is_use" && d.parmvalue == "1").Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未启用微信支付，请使用其他支付方式");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }

            var payWx = list.Where(d => d.flag_type == 5 && d.parmcode == "pay_wx_mch_id_child" && !string.IsNullOrEmpty(d.parmvalue)).FirstOrDefault();
            if (payWx == null)
            {
                result.Success = false;
                result.Message.Add("商家未设置微信支付子商户号，请使用其他支付");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            var mch_id = payWx.parmvalue;

            // The entry is removed first so that the configured child merchant number always
            // replaces a caller-supplied mch_id, instead of Add throwing on the duplicate key.
            if (ht.ContainsKey("mch_id")) ht.Remove("mch_id");
            ht.Add("mch_id", mch_id);


            var pay_wx_store_id = list.Where(d => d.flag_type == 5 && d.parmcode == "pay_wx_store_id" && !string.IsNullOrEmpty(d.parmvalue)).FirstOrDefault();

            // A bm_shop the caller already supplied is kept. Otherwise the configured store id is
            // used, and if that is absent the inherited bm_shop value fills in. For mc_shop, only
            // the inherited value is used.
            if (pay_wx_store_id != null && !ht.ContainsKey("bm_shop"))
            {
                ht.Add("bm_shop", pay_wx_store_id.parmvalue);
            }
            else if (!ht.ContainsKey("bm_shop"))
            {
                ht.Add("bm_shop", bm_shop);
            }

            if (!ht.ContainsKey("mc_shop"))
            {
                ht.Add("mc_shop", mc_shop);
            }


            result = IntegrationPayment(ht);
            return result;
        }
        #endregion
    }
}
