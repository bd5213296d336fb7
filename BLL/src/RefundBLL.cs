/*
 * Sends a refund request for a paid order to the unified payment gateway. Refund reads this shop's
 * payment configuration and stops with a failure message if the type-5 rows are missing, not
 * enabled or lack a sub-merchant id. Otherwise it builds and signs the request with the unified
 * pay key, posts it and turns the gateway reply into a BaseResult. Requests and replies are logged
 * to the PAYLOG logger declared here.
 */
using DAL;
using log4net;
using Model;
using System;
using System.Collections.Generic;
using System.Linq;
using Utility;

namespace BLL
{
    /// <summary>
    /// 退款接口
    /// </summary>
    public class RefundBLL : BaseBLL
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static ILog Log = LogManager.GetLogger("PAYLOG");

        /// <summary>
        /// 退款申请
        /// </summary>
        /// <param name="out_trade_no"></param>
        /// <param name="out_refund_no"></param>
        /// <param name="total_fee">订单金额（分）</param>
        /// <param name="refund_fee"></param>
        /// <param name="paytype">支付类型4:支付宝 5:微信</param>
        /// <returns></returns>
        public BaseResult Refund(string out_trade_no, string out_refund_no, int total_fee, int refund_fee, int paytype)
        {
            BaseResult rst = new BaseResult() { Success = true };

            // Configuration rows are fetched for the current shop only.
            var pay_config = new Tb_Pay_ConfigDAL(dbType).Get(new { id_shop = id_shop });

            // Refunds use only configuration rows of type 5, even when paytype selects ALIPAY; the
            // merchant id always comes from the type-5 sub-merchant setting.
            if (pay_config == null || pay_config.Where(t => t.flag_type == 5).Count() <= 0)
            {
                rst.Success = false;
                rst.Message.Add($"没有设置微信支付类型！");
                return rst;
            }

            // Enabled means a type-5 row with parmcode pay_wx_is_use and value "1"; any other
            // value fails the refund.
            if (pay_config.Where(t => t.flag_type == 5 && t.parmcode == "pay_wx_is_use" && t.parmvalue == "1").Count() <= 0)
            {
                rst.Success = false;
                rst.Message.Add($"没有启用微信支付！");
                return rst;
            }

            // Rows with an empty value are skipped, so an empty sub-merchant id counts as not set.
            var wxmchid_child_config = pay_config.FirstOrDefault(t => t.flag_type == 5 && t.parmcode == "pay_wx_mch_id_child" && !string.IsNullOrEmpty(t.parmvalue));

            if (wxmchid_child_config == null)
            {
                rst.Success = false;
                rst.Message.Add($"没有设置微信支付子商户号！");
                return rst;
            }

            string mch_id = wxmchid_child_config.parmvalue;

            // paytype 5 maps to WECHAT and every other value to ALIPAY. The sub-merchant id is
            // sent both as mch_id and as op_user_id.
            Dictionary<string, string> d = new Dictionary<string, string>
            {
                { "method",   "refund" },
                { "agent_id", PublicUtil.AgentID },
                { "version",  VersionUtil.webversion },
                { "pid","EVMETIX" },
                { "mch_id",   mch_id },
                { "paytype",  paytype == 5 ? "WECHAT" : "ALIPAY" },
                { "out_trade_no",   out_trade_no },
                { "out_refund_no",   out_refund_no },
                { "total_fee",   total_fee.ToString() },
                { "refund_fee",   refund_fee.ToString() },
                { "op_user_id",  mch_id }
            };


            // The signature is computed before "sign" is added, so "sign" itself is never part of
            // it.
            string sign = SignUtil.SignRequestNew(d, PublicUtil.UnifiedPayKey);

            d.Add("sign", sign);

            Log.Info($"     退款请求报文：{PublicUtil.UnifiedPayUrl}?{HttpUtil.BuildQuery(d)}");
            // The timeout is 120000 ms, twice the 60000 ms that the payment query uses.
            string result = HttpUtil.Post_KeepAlive(PublicUtil.UnifiedPayUrl, d, 120000, false);
            Log.Info($"     退款返回报文：{result}");
            // Success only when the gateway accepts the refund; callers get its msg, which is
            // null on an empty reply.
            PayResult pr = JsonConvert.DeserializeObject<PayResult>(result) ?? new PayResult();
            rst.Success = pr.state == "SUCCESS" && pr.code == "10000";
            // The gateway message is added on success and on failure alike.
            rst.Message.Add(pr.msg);

            return rst;
        }
    }
}
