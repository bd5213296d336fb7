/*
 * Plain held-order line record with no logic; je is stored as given, and nothing here ties it to
 * sl or dj.
 */
namespace Model
{
    /// <summary>
    /// 挂单单体（td_ls_gd_2）
    /// </summary>
    public class Td_Ls_Gd_2
    {
        public string id { get; set; }
        public string id_bill { get; set; }
        public int xh { get; set; }
        public string id_shopsp { get; set; }
        public string id_sp { get; set; }
        public decimal sl { get; set; }
        public decimal dj { get; set; }
        public decimal je { get; set; }
    }
}
