/*
 * Defines the base for scan-to-pay handlers. Subclasses implement Pay and can call
 * IntegrationPayment, which checks a Hashtable of request values, builds and signs a request,
 * posts it to the unified pay URL and maps the reply to a BaseResult. GetPayConfig loads the
 * shop's pay configuration rows through Tb_Pay_ConfigDAL, using the inherited dbType and id_shop.
 * Any reply that is not a full success leaves Success false. For every outcome except an outright
 * failure, the result's Data carries the merchant, pay type, order number and shop code that a
 * caller needs to query the order.
 */
using Model;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Collections;
using DAL;
using Model.Enums;
using Utility;

namespace BLL
{
    /// <summary>
    /// 【聚合支付-扫码】
    /// </summary>
    public abstract class BasePayBLL : BaseBLL
    {

        /// <summary>
        /// 【聚合支付】日志
        /// </summary>
        protected static log4net.ILog Log = log4net.LogManager.GetLogger("PAYLOG");


        /// <summary>
        /// 【聚合支付-扫码】实现支付
        /// </summary>
        /// <param name="ht">参数集合</param>
        /// <returns></returns>
        public abstract BaseResult Pay(Hashtable ht);

        /// <summary>
        /// 【聚合支付】支付配置
        /// </summary>
        /// <returns></returns>
        protected List<Tb_Pay_Config> GetPayConfig()
        {
            Tb_Pay_ConfigDAL dal = new Tb_Pay_ConfigDAL(dbType);
            return dal.Get(new { id_shop = id_shop });// the shop's id is in id_shop, as RefundBLL reads it (shop_code holds its code)
        }
        /// <summary>
        /// 【聚合支付-统一处理】
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        protected BaseResult IntegrationPayment(Hashtable ht)
        {
            //***统一聚合支付结果***
            BaseResult baseResult = new BaseResult
            {
                Success = true
            };

            //***1、参数判断***
            if (!ht.ContainsKey("json_data") ||
                !ht.ContainsKey("je_pay") ||
                !ht.ContainsKey("auth_code") ||
                !ht.ContainsKey("pay_type") ||
                !ht.ContainsKey("dh") ||
                !ht.ContainsKey("mch_id") ||
                !ht.ContainsKey("bm_shop") ||
                !ht.ContainsKey("mc_shop"))
            {
                // All eight keys must be present. Only their presence is checked, so a key holding
                // null or an empty string passes here.
                baseResult.Success = false;
                baseResult.Message.Add("缺少必要参数");
                Log.Info($"     聚合支付：{baseResult.Message?.FirstOrDefault()}");
                return baseResult;
            }
            //***2、请求参数***
            string json_data = ht["json_data"] + "";//商品json数据
            // A value that cannot be converted throws here, and nothing in this method catches it.
            decimal je_pay = Convert.ToDecimal(ht["je_pay"]);//实付金额（包含元宝）
            string auth_code = ht["auth_code"] + "";//支付授权码
            string pay_type = ht["pay_type"] + "";
            string dh = (ht["dh"]).ToString();
            string mch_id = ht["mch_id"] + "";//商户号
            string bm_shop = ht["bm_shop"] + "";//门店
            string mc_shop = ht["mc_shop"] + "";//门店
            // The operator id prefers the logged-in user's bm and falls back to username when bm
            // is empty.
            string op_user_id = string.IsNullOrEmpty(LogonModel.user?.bm) ? LogonModel.user?.username : LogonModel.user?.bm;//操作员
            // total_fee is the amount in hundredths, so 12.34 becomes "1234". Convert.ToInt32
            // rounds a decimal to the nearest whole number, with halves going to even.
            string total_fee = (Convert.ToInt32(je_pay * 100)).ToString();
            Dictionary<string, string> dict = new Dictionary<string, string>
            {
                { "method", "pay" },
                { "agent_id", PublicUtil.AgentID },
                { "version", VersionUtil.webversion },
                { "pid",bm_shop},
                { "mch_id",mch_id},
                { "out_trade_no",dh},
                { "body",mc_shop},
                { "total_fee",total_fee},
                { "auth_code", auth_code},
                { "goods_detail", json_data},
                { "op_user_id",op_user_id}
            };

            // The sign is computed over dict before "sign" itself is added, so the signature does
            // not cover itself. Any key added after this line would be sent unsigned.
            string sign = SignUtil.SignRequestNew(dict, PublicUtil.UnifiedPayKey);
            dict.Add("sign", sign);
            //***3、发送请求***
            Log.Info($"     支付请求报文：{PublicUtil.UnifiedPayUrl}?{HttpUtil.BuildQuery(dict)}");
            // The request is posted with a 120000 ms timeout.
            string response = HttpUtil.Post_KeepAlive(PublicUtil.UnifiedPayUrl, dict, 120000, false);
            Log.Info($"     支付返回报文：{response}");

            //***4、解析返回值***
            PayResult payResult = new PayResult();
            // An empty reply, or a JSON null, leaves a blank PayResult. Its null fields fail the
            // check below and fall into the last else branch, so the caller is told to query the
            // order.
            if (!string.IsNullOrEmpty(response))
            {
                payResult = JsonConvert.DeserializeObject<PayResult>(response) ?? new PayResult();
            }

            // htres holds what a caller needs to look the order up later. It is attached to Data
            // on every non-success branch except an explicit FAIL.
            Hashtable htres = new Hashtable() {
                 { "mch_id",mch_id },
                 { "pay_type",pay_type },
                 { "out_trade_no",dh },
                 { "bm_shop",bm_shop }
            };

            // Success needs all three conditions: state and trade_state both equal "SUCCESS", and
            // code equals "10000". A mismatch in any one of them lands in the failure branches.
            if (payResult.state != "SUCCESS" || payResult.trade_state != "SUCCESS" || payResult.code != "10000")
            {
                baseResult.Success = false;
                if (payResult.trade_state == "PROCESSING")
                {
                    baseResult.Data = htres;
                    //查询！！
                    baseResult.Message.Add($"正在处理中，需要查询订单结果：{payResult.msg}");
                }
                else if (payResult.trade_state == "NEED_QUERY")
                {
                    baseResult.Data = htres;
                    //查询！！
                    baseResult.Message.Add($"需要查询订单结果：{payResult.msg}");
                }
                else if (payResult.trade_state == "FAIL" || payResult.state == "FAIL")
                {
                    // A definite failure leaves Data unset, because there is nothing to query.
                    baseResult.Message.Add($"支付结果失败：{payResult.msg}");
                }
                else
                {
                    baseResult.Data = htres;
                    //查询！！
                    baseResult.Message.Add($"支付结果异常：{payResult.msg}");
                }
                Log.Info($"     {baseResult?.Message?.FirstOrDefault()}");
                return baseResult;
            }
            //【收款或退款成功】
            else
            {
                // On success, Data is left unset and Message stays as it was created.
                return baseResult;
            }
        }
    }
}
