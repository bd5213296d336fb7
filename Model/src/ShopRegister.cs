/*
 * Shop data returned by shop verification. It overlaps BasicInfoModel in the address, ticket, shop
 * ids, dates and version, and adds id_masteruser, picserviceadress, flag_state, bm and mc.
 */
namespace Model
{
    /// <summary>
    /// 门店验证（ShopRegister）返回的门店信息
    /// </summary>
    public class ShopRegister
    {
        public string appserviceadress { get; set; }
        public string ticket { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_shop_master { get; set; }
        public string id_cyuser { get; set; }
        public string data_url { get; set; }
        public string date_now { get; set; }
        public string discern_no { get; set; }
        public string init_date { get; set; }
        public string picserviceadress { get; set; }
        public string version { get; set; }
        /// <summary>
        /// flag_state is the only int field; the dates stay text, as in BasicInfoModel.
        /// </summary>
        public int flag_state { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
    }
}
