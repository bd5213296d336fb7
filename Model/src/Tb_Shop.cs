/*
 * Plain data record with settable properties only; flag_state and flag_delete are plain ints whose
 * values get meaning only from the code that reads them.
 */
namespace Model
{
    /// <summary>
    /// 门店（tb_shop）
    /// </summary>
    public class Tb_Shop
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public string id_shop_ps { get; set; }
        public string phone { get; set; }
        public string address { get; set; }
        public int flag_state { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
