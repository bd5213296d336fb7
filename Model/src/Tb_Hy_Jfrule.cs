/*
 * One member points rule, scoped by id_shop and id_hyfl and aimed at id_object under a text style.
 * The amounts je, jf, je_min and je_cx are decimals, the four flags are ints, and the day_b and
 * day_e bounds stay text.
 */
namespace Model
{
    /// <summary>
    /// 会员积分规则（tb_hy_jfrule）
    /// </summary>
    public class Tb_Hy_Jfrule
    {
        public string id { get; set; }
        public string id_masteruser { get; set; }
        public string id_shop { get; set; }
        public string id_hyfl { get; set; }
        public string style { get; set; }
        public string id_object { get; set; }
        public decimal je { get; set; }
        public decimal jf { get; set; }
        public decimal je_min { get; set; }
        public decimal je_cx { get; set; }
        public int flag_jf { get; set; }
        public int flag_cxjf { get; set; }
        public int flag_digitlx { get; set; }
        public string day_b { get; set; }
        public string day_e { get; set; }
        public int flag_delete { get; set; }
        public long nlast { get; set; }
    }
}
