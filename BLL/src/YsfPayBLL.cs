/*
 * Validates a merchant's 云闪付 settings, the entries with flag_type 10, then passes the payment
 * request to IntegrationPayment. Pay requires at least one such entry, a pay_union_is_use value of
 * "1" and a non-empty pay_union_mch_id. Each failed check sets Success to false, logs one message
 * and returns. On success it writes mch_id, bm_shop and mc_shop into the caller's Hashtable before
 * delegating.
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
    public class YsfPayBLL : BasePayBLL
    {
        #region 云闪付支付
        /// <summary>
        /// 云闪付支付
        /// </summary>
        /// <param name="ht">支付参数</param>
        /// <returns></returns>
        public override BaseResult Pay(Hashtable ht)
        {
            BaseResult result = new BaseResult() { Success = true };

            Log.Info("开始读取支付配置");
            var list = GetPayConfig();
            if (list == null || list.Where(d => d.flag_type == 10).Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未设置云闪付，请使用其他支付方式");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }

            // Any value other than the exact string "1", or a missing entry, counts as not
            // enabled.
            if (list.Where(d => d.flag_type == 10 && d.parmcode == "pay_union_is_use" && d.parmvalue == "1").Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未启用云闪付，请使用其他支付方式");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }

            var payYsf = list.Where(d => d.flag_type == 10 && d.parmcode == "pay_union_mch_id" && !string.IsNullOrEmpty(d.parmvalue)).FirstOrDefault();
            if (payYsf == null)
            {
                result.Success = false;
                result.Message.Add("商家未设置云闪付子商户号，请使用其他支付");

                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            var mch_id = payYsf.parmvalue;

            // Removing the key first lets a caller-supplied mch_id be overwritten rather than
            // making Hashtable.Add throw.
            if (ht.ContainsKey("mch_id")) ht.Remove("mch_id");
            ht.Add("mch_id", mch_id);


            var pay_union_store_id = list.Where(d => d.flag_type == 10 && d.parmcode == "pay_union_store_id" && !string.IsNullOrEmpty(d.parmvalue)).FirstOrDefault();
            // These Add calls do not check for existing keys, and Hashtable.Add throws
            // ArgumentException on a duplicate key. So ht must not already contain bm_shop or
            // mc_shop. The configured store id takes precedence over the inherited bm_shop value.
            if (pay_union_store_id != null)
            {
                ht.Add("bm_shop", pay_union_store_id.parmvalue);
            }
            else
            {
                ht.Add("bm_shop", bm_shop);
            }
            ht.Add("mc_shop", mc_shop);

            result = IntegrationPayment(ht);
            return result;
        }

        #endregion
    }
}
