/*
 * One goods entry of a payment request; price is an int in fen, so 12.50 yuan is sent as 1250.
 */
namespace Model
{
    /// <summary>
    /// 支付请求的商品明细（price 为分）
    /// </summary>
    public class PayGoods
    {
        public string goods_id { get; set; }
        public string goods_name { get; set; }
        public int quantity { get; set; }
        public int price { get; set; }
    }
}
