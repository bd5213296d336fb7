/*
 * Plain POS slip header with no logic. It has the same property names and types as Td_Ls_1, so
 * converting between the two is a one-to-one property copy. Any rule linking je_ys, je_ss, je_zh
 * and je_cl is kept by the code that fills them, not here.
 */
namespace Model
{
    /// <summary>
    /// POS 单头（td_pos_1）
    /// </summary>
    public class Td_Pos_1
    {
        public string dh { get; set; }
        public string id { get; set; }
        public string id_shop { get; set; }
        public string rq { get; set; }
        public string id_bill_origin { get; set; }
        public decimal zk { get; set; }
        public string id_lszd { get; set; }
        public string id_lsjb { get; set; }
        public string id_hy { get; set; }
        public decimal je_yhzd { get; set; }
        public decimal je_ys { get; set; }
        public decimal je_ss { get; set; }
        public decimal je_zh { get; set; }
        public string id_user { get; set; }
        public decimal je_yh_mxtotal { get; set; }
        public decimal je_yh_total { get; set; }
        public decimal je_mxtotal { get; set; }
        public decimal je_ys_mxtotal { get; set; }
        public string bm_djlx { get; set; }
        public string bm_djlx_origin { get; set; }
        public string bz { get; set; }
        public decimal jf_sp_mxtotal { get; set; }
        public decimal jf_yd_mxtotal { get; set; }
        public string paihao { get; set; }
        /// <summary>
        /// flag_type is a plain int; its values mean whatever the writing code assigns.
        /// </summary>
        public int flag_type { get; set; }
        public decimal je_cl { get; set; }
        public string id_jbr { get; set; }
        public string softversion { get; set; }
        public string rq_create { get; set; }
    }
}
