/*
 * Links customer id_kh to goods item id_sp with a decimal dj, alongside the shared flag_delete and
 * nlast columns.
 */
namespace Model
{
    /// <summary>
    /// 客户商品（tb_kh_sp）
    /// </summary>
    public class Tb_Kh_Sp
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_kh { get; set; }
        public string id_sp { get; set; }
        public decimal dj { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
