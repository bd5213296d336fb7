/*
 * Plain retail slip line with no logic; it has every property of Td_Pos_2 except id_timecard, with
 * the same names and types.
 */
namespace Model
{
    /// <summary>
    /// 零售流水单体（td_ls_2，归档 td_ls_2c 同列）
    /// </summary>
    public class Td_Ls_2
    {
        public string id_shop { get; set; }
        public string id { get; set; }
        public string id_bill { get; set; }
        public int xh { get; set; }
        public string id_shopsp { get; set; }
        public string id_sp { get; set; }
        public decimal sl { get; set; }
        public decimal dj { get; set; }
        public decimal dj_ls { get; set; }
        public decimal dj_hy { get; set; }
        public decimal zk { get; set; }
        public decimal je { get; set; }
        public decimal je_zk { get; set; }
        public decimal je_yh { get; set; }
        public decimal je_yh_total { get; set; }
        public decimal je_yh_fp { get; set; }
        public decimal je_ys { get; set; }
        public decimal jf_sp { get; set; }
        public decimal jf_yd { get; set; }
        public string bz { get; set; }
        public string dw { get; set; }
        /// <summary>
        /// sl_cx and id_billcx share names with values PromoteBLL sets on each PromoteSp line; this
        /// record only stores them.
        /// </summary>
        public decimal sl_cx { get; set; }
        public string id_billcx { get; set; }
        public string rulename_cx { get; set; }
        public decimal je_yh_cx { get; set; }
        /// <summary>
        /// The _zsz set repeats the four cx columns above as separate values; neither set is
        /// derived from the other here.
        /// </summary>
        public decimal sl_cx_zsz { get; set; }
        public string id_billcx_zsz { get; set; }
        public decimal je_yh_cx_zsz { get; set; }
        public string rulename_cx_zsz { get; set; }
        public decimal dj_tj { get; set; }
        public string rq_create { get; set; }
    }
}
