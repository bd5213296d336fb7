/*
 * Checks the merchant's Alipay settings, fills the payment Hashtable, and hands it to the shared
 * IntegrationPayment routine. Pay reads the pay configuration and keeps only flag_type 4 rows. It
 * returns a failed result at the first missing piece: no rows, no enable switch, or no partner id.
 * Otherwise it writes mch_id, bm_shop and mc_shop into the caller's table in place and then passes
 * that same table on.
 */
using System;
using System.Collections;
using System.Linq;
using Model;
using System.Collections.Generic;
using Utility;

namespace BLL
{
    /// <summary>
    /// 支付宝收银
    /// </summary>
    public class AliPayBLL : BasePayBLL
    {
        public override BaseResult Pay(Hashtable ht)
        {
            BaseResult result = new BaseResult
            {
                Success = true
            };


            Log.Info("开始读取支付配置");
            var payConfigs = GetPayConfig();

            // If the configuration list is null, the ?. operator makes this null too, and the next
            // check treats that the same as an empty set.
            var aliPayConfigs = payConfigs?.Where(d => d.flag_type == 4);
            if (aliPayConfigs == null || aliPayConfigs.Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未设置支付宝支付，请使用其他支付方式");
                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            else if (aliPayConfigs.Where(d => d.flag_type == 4 && d.parmcode == "pay_alipay_is_use" && d.parmvalue == "1").Count() <= 0)
            {
                result.Success = false;
                result.Message.Add("商家未启用支付宝支付，请使用其他支付方式");
                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            var pay_alipay_partner = aliPayConfigs.FirstOrDefault(d => d.flag_type == 4 && d.parmcode == "pay_alipay_partner" && !string.IsNullOrEmpty(d.parmvalue));
            if (pay_alipay_partner == null)
            {
                result.Success = false;
                result.Message.Add("商家未设置支付宝商户身份编号，请使用其他支付");
                Log.Info("     " + result.Message.FirstOrDefault());
                return result;
            }
            var mch_id = pay_alipay_partner.parmvalue;
            // Hashtable.Add throws on an existing key, so any mch_id from the caller is removed
            // first and the configured partner id always wins.
            if (ht.ContainsKey("mch_id"))
            {
                ht.Remove("mch_id");
            }
            ht.Add("mch_id", mch_id);

            var pay_alipay_store_id = aliPayConfigs.FirstOrDefault(d => d.flag_type == 4 && d.parmcode == "pay_alipay_store_id" && !string.IsNullOrEmpty(d.parmvalue));
            // bm_shop keeps the caller's value if one is present. Otherwise the configured store
            // id is used, and only when that is also missing does the inherited bm_shop fill in.
            if (pay_alipay_store_id != null && !ht.ContainsKey("bm_shop"))
            {
                ht.Add("bm_shop", pay_alipay_store_id.parmvalue);
            }
            else if (!ht.ContainsKey("bm_shop"))
            {
                ht.Add("bm_shop", bm_shop);
            }
            if (!ht.ContainsKey("mc_shop"))
            {
                ht.Add("mc_shop", mc_shop);
            }
            // The local result is replaced entirely by IntegrationPayment's result, so nothing set
            // above carries over on this path.
            result = IntegrationPayment(ht);
            return result;
        }


    }
}
