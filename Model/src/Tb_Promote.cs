/*
 * Plain data record with one settable property per column and no behaviour. The promotion engine
 * does not load this type: its rule query reads the same tb_promote columns into PromoteRule and
 * keeps only rows whose style is 'dp', whose preferential is 'tj', 'zs' or 'jj', and whose
 * flag_stop and flag_delete are both 0.
 */
namespace Model
{
    /// <summary>
    /// 促销规则（tb_promote；dj 为特价查询字段）
    /// </summary>
    public class Tb_Promote
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_bill { get; set; }
        public string dh { get; set; }
        public string rulename { get; set; }
        public int xh { get; set; }
        public string style { get; set; }
        public string preferential { get; set; }
        public string id_object { get; set; }
        public string id_hyfl { get; set; }
        public decimal condition_1 { get; set; }
        public decimal result_1 { get; set; }
        public decimal result_2 { get; set; }
        public string id_object_largess { get; set; }
        public string day_b { get; set; }
        public string day_e { get; set; }
        public string time_b { get; set; }
        public string time_e { get; set; }
        public int flag_stop { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
        public decimal dj { get; set; }
    }
}
