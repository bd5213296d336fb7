/*
 * One payment parameter for a shop, stored as a parmcode, parmname and parmvalue text triple.
 * flag_type is nullable, so a row may carry no payment type at all.
 */
namespace Model
{
    /// <summary>
    /// 支付配置（tb_pay_config）
    /// </summary>
    public class Tb_Pay_Config
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string shop_code { get; set; }
        public int? flag_type { get; set; }
        public string parmcode { get; set; }
        public string parmname { get; set; }
        public string parmvalue { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
