/*
 * One payment method. flag_type holds a PayType value, so comparing it with any PayType alias
 * works by number, whichever name the caller used.
 */
namespace Model
{
    /// <summary>
    /// 支付方式（tb_pay，flag_type：3 储值卡，4 支付宝，5 微信，10 云闪付）
    /// </summary>
    public class Tb_Pay
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public int flag_type { get; set; }
        public int flag_stop { get; set; }
        public int sort_id { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
