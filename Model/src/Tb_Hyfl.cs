/*
 * One member class; its flag_yhlx and zk are nullable, like the member's own fields, while hy_nbjf
 * is a non-null decimal.
 */
namespace Model
{
    /// <summary>
    /// 会员分类（tb_hyfl）
    /// </summary>
    public class Tb_Hyfl
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string bm { get; set; }
        public string mc { get; set; }
        public byte? flag_yhlx { get; set; }
        public decimal? zk { get; set; }
        public decimal hy_nbjf { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
