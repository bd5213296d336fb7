/*
 * Reply to a payment order query: it has the same status fields as PayResult but adds
 * transaction_id in place of the face-pay credential fields.
 */
namespace Model
{
    /// <summary>
    /// 聚合支付订单查询返回
    /// </summary>
    public class PayResultQuery
    {
        public string state { get; set; }
        public string trade_state { get; set; }
        public string code { get; set; }
        public string msg { get; set; }
        /// <summary>
        /// 支付流水号
        /// </summary>
        public string transaction_id { get; set; }
    }
}
