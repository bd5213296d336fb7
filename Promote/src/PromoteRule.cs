namespace Promote
{
    /// <summary>
    /// tb_promote 的一行单品促销：preferential 'tj' 特价（result_1 为特价）；
    /// 'zs' 赠品 / 'jj' 加价购（买满 condition_1 件 id_object，可按 result_1 选 result_2 件 id_object_largess）
    /// </summary>
    public class PromoteRule
    {
        public string id_bill { get; set; }
        public int xh { get; set; }
        public string rulename { get; set; }
        public string preferential { get; set; }
        public string id_object { get; set; }
        public string id_object_largess { get; set; }
        /// <summary>限定的会员分类，空或 '0' 为所有顾客</summary>
        public string id_hyfl { get; set; }
        public decimal condition_1 { get; set; }
        public decimal result_1 { get; set; }
        public decimal result_2 { get; set; }
        public string day_b { get; set; }
        public string day_e { get; set; }
        public string time_b { get; set; }
        public string time_e { get; set; }
    }
}
