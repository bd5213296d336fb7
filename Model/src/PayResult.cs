/*
 * Reply from the aggregated payment service, used both for payments and for face-pay credentials.
 * Its status fields state, trade_state and code are all text.
 */
namespace Model
{
    /// <summary>
    /// 聚合支付返回（支付、刷脸凭证）
    /// </summary>
    public class PayResult
    {
        public string state { get; set; }
        public string trade_state { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        /// <summary>
        /// 刷脸凭证
        /// </summary>
        public string authinfo { get; set; }
        /// <summary>
        /// 凭证有效秒数
        /// </summary>
        public int expires_in { get; set; }
        public string appid { get; set; }
        public string mch_id { get; set; }
        public string sub_mch_id { get; set; }
    }
}
