/*
 * Plain held-order header record with no logic; je_ys is stored as given and is not recomputed
 * from the Td_Ls_Gd_2 lines.
 */
namespace Model
{
    /// <summary>
    /// 挂单单头（td_ls_gd_1）
    /// </summary>
    public class Td_Ls_Gd_1
    {
        public string id { get; set; }
        public string id_shop { get; set; }
        public string id_hy { get; set; }
        public string paihao { get; set; }
        public long nalst { get; set; }
        public decimal je_ys { get; set; }
        public string bz { get; set; }
        public string rq_create { get; set; }
    }
}
