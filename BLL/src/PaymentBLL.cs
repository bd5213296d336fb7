/*
 * Sends a signed order-status query to the unified payment gateway and turns its JSON reply into a
 * BaseResult that carries the parsed reply as Data. Pay only forwards to the inherited
 * IntegrationPayment.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web.Security;

using System.Linq;

using Model;
using Utility;

namespace BLL
{
    /// <summary>
    /// 统一支付接口
    /// </summary>
    public class PaymentBLL : BasePayBLL
    {
        /// <summary>
        /// 统一支付（聚合支付网关）
        /// </summary>
        public override BaseResult Pay(Hashtable ht)
        {
            return IntegrationPayment(ht);
        }

        /// <summary>
        /// 支付查询
        /// </summary>
        /// <param name="ht">业务参数</param>
        /// <returns></returns>
        public BaseResult QueryPayResult(Hashtable ht)
        {
            BaseResult rst = new BaseResult() { Success = true };

            //验证业务参数是否完全
            if (!ht.ContainsKey("mch_id") ||
                !ht.ContainsKey("pay_type") ||
                !ht.ContainsKey("out_trade_no") ||
                !ht.ContainsKey("bm_shop"))
            {
                rst.Success = false;
                rst.Message.Add("缺少必要参数");
                Log.Info($"     查询支付订单：{rst.Message.FirstOrDefault()}");
                return rst;
            }

            // A key that is present with a null value becomes an empty string rather than failing
            // the check above.
            string mch_id = ht["mch_id"]?.ToString() ?? string.Empty;
            string pay_type = ht["pay_type"]?.ToString() ?? string.Empty; //"10"--云闪付

            string out_trade_no = ht["out_trade_no"]?.ToString() ?? string.Empty;
            string bm_shop = ht["bm_shop"]?.ToString() ?? string.Empty;

            // Codes 10, 4 and 5 become the gateway's names; any other code is sent as given.
            if (pay_type == "10") pay_type = "UNIONPAY";
            else if (pay_type == "4") pay_type = "ALIPAY";
            else if (pay_type == "5") pay_type = "WECHAT";

            Dictionary<string, string> d = new Dictionary<string, string>
            {
                { "method",   "orderquery" },
                { "agent_id", PublicUtil.AgentID },
                { "version",  VersionUtil.webversion },
                { "pid",  bm_shop},
                { "mch_id",   mch_id },
                { "paytype",  pay_type },
                { "out_trade_no", out_trade_no}
            };
            // The signature covers every field above and is added afterwards, so it is not part of
            // its own input.
            string sign = SignUtil.SignRequestNew(d, PublicUtil.UnifiedPayKey);

            d.Add("sign", sign);

            Log.Info($"     支付查询请求报文：{PublicUtil.UnifiedPayUrl}?{HttpUtil.BuildQuery(d)}");
            string result = HttpUtil.Post_KeepAlive(PublicUtil.UnifiedPayUrl, d, 60000, false);
            Log.Info($"     支付查询返回报文：{result}");

            // A null parse result is replaced by a new PayResultQuery so the status checks below
            // do not dereference null.
            PayResultQuery pr = JsonConvert.DeserializeObject<PayResultQuery>(result) ?? new PayResultQuery();

            // Success needs all three of state SUCCESS, trade_state SUCCESS and code 10000.
            // Anything else is a failure, with a message chosen by trade_state in the order
            // checked below.
            if (pr.state != "SUCCESS" || pr.trade_state != "SUCCESS" || pr.code != "10000")
            {
                rst.Success = false;
                if (pr.trade_state == "PROCESSING")
                {
                    rst.Message.Add(string.Format("" + "查询订单状态：" + pr.msg));
                }
                else if (pr.trade_state == "NEED_QUERY")
                {
                    rst.Message.Add(string.Format("" + "查询订单状态：" + pr.msg));
                }
                else if (pr.trade_state == "FAIL" || pr.state == "FAIL")
                {
                    rst.Message.Add(string.Format("" + "查询订单状态" + pr.msg));
                }
                else
                {
                    rst.Message.Add(string.Format("" + "支付结果异常：" + pr.msg));
                }
                Log.Info($"     支付查询返回结果：{rst?.Message?.FirstOrDefault()}");
            }
            // Data is set on failure too, so callers can still inspect trade_state and msg.
            rst.Data = pr;
            return rst;
        }
    }
}
