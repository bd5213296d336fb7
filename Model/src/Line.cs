/*
 * Holds one cart line of a retail sale: the goods identity, the quantity, several candidate unit
 * prices (retail, three member prices, special and promotion special) and the discount and amount
 * fields. Int and bool flags record how the line was priced or altered. The promotion region keeps
 * the rule names, bill numbers and sales-limit quantities of an applied promotion, plus a parallel
 * _zsz set. The class has no logic, so every derived amount is computed and kept in step by its
 * callers.
 */
namespace Model
{
    /// <summary>
    /// 购物车商品行（零售明细）
    /// </summary>
    public class Line
    {
        /// <summary>
        /// 序号
        /// </summary>
        public int xh { get; set; }
        public string id { get; set; }
        public string id_sp { get; set; }
        public string id_shopsp { get; set; }
        public string id_spfl { get; set; }
        public string id_shop { get; set; }
        public string bm { get; set; }
        public string barcode { get; set; }
        public string mc { get; set; }
        public string dw { get; set; }
        public string bz { get; set; }
        /// <summary>
        /// 电子秤条码类型（"je" 金额码）
        /// </summary>
        public string dzc_type { get; set; }
        /// <summary>
        /// sl and dj are decimals, so weighed goods can carry a fractional quantity such as 0.375.
        /// </summary>
        public decimal sl { get; set; }
        public decimal dj { get; set; }
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal dj_ls { get; set; }
        /// <summary>
        /// dj_hy, dj_hy2 and dj_hy3 are the prices that Baseinfo.flag_yhlx values 2, 3 and 4
        /// select.
        /// </summary>
        public decimal dj_hy { get; set; }
        public decimal dj_hy2 { get; set; }
        public decimal dj_hy3 { get; set; }
        /// <summary>
        /// 特价
        /// </summary>
        public decimal dj_tj { get; set; }
        /// <summary>
        /// 促销特价
        /// </summary>
        public decimal dj_tj_cx { get; set; }
        /// <summary>
        /// zk is a non-nullable decimal, while the member's zk is nullable, so a missing member
        /// rate must be resolved before it is stored here.
        /// </summary>
        public decimal zk { get; set; }
        public decimal je { get; set; }
        public decimal je_zk { get; set; }
        /// <summary>
        /// je_yh, je_yh_cx and je_yh_fp are separate discount amounts with je_yh_total beside them;
        /// these are plain properties, so changing one part does not update the total.
        /// </summary>
        public decimal je_yh { get; set; }
        public decimal je_yh_cx { get; set; }
        public decimal je_yh_cx_zsz { get; set; }
        /// <summary>
        /// je_yh_cx_zsz and je_cx_yh_zsz are two distinct properties with nearly identical names;
        /// read and write the one that is meant.
        /// </summary>
        public decimal je_cx_yh_zsz { get; set; }
        public decimal je_yh_fp { get; set; }
        public decimal je_yh_total { get; set; }
        public decimal je_ys { get; set; }
        public decimal jf_sp { get; set; }
        public decimal sl_tuicai { get; set; }
        /// <summary>
        /// 0 零售价，1 会员价，2 会员折扣
        /// </summary>
        public byte is_dj_hy { get; set; }
        /// <summary>
        /// 称重方式，见 Flag_czfs
        /// </summary>
        public int flag_czfs { get; set; }
        /// <summary>
        /// flag_nojf and flag_jf are independent ints, and nothing here checks one against the
        /// other.
        /// </summary>
        public int flag_nojf { get; set; }
        public int flag_jf { get; set; }
        /// <summary>
        /// 1 手工折扣
        /// </summary>
        public int flag_zk { get; set; }
        /// <summary>
        /// 1 手工改价
        /// </summary>
        public int flag_dj { get; set; }
        /// <summary>
        /// 1 不打折
        /// </summary>
        public int flag_nozk { get; set; }
        /// <summary>
        /// 赠品
        /// </summary>
        public bool flag_zs { get; set; }
        /// <summary>
        /// 加价购商品
        /// </summary>
        public bool flag_zs_jj { get; set; }
        public bool exec_zs_cx { get; set; }
        #region 促销
        public decimal sl_cx { get; set; }
        public string cx_style_name { get; set; }
        public string cx_rule_name { get; set; }
        public string rulename_cx { get; set; }
        public string style { get; set; }
        public string preferential { get; set; }
        /// <summary>
        /// On gift lines this takes the promotion bill number that Largess.ls_dh carries.
        /// </summary>
        public string id_billcx { get; set; }
        public string cx_zh_group { get; set; }
        public string cx_examine { get; set; }
        public decimal sl_billxl { get; set; }
        /// <summary>
        /// Holds a FlagDjlx name as text, for example 零售单.
        /// </summary>
        public string bm_djlx { get; set; }
        public decimal sl_dbcx_xl { get; set; }
        public decimal sl_dbcx_hyxl { get; set; }
        /// <summary>
        /// The _zsz fields mirror sl_cx, rulename_cx, id_billcx and bm_djlx as a separate set on
        /// the same line.
        /// </summary>
        public decimal sl_cx_zsz { get; set; }
        public string rulename_cx_zsz { get; set; }
        public string id_billcx_zsz { get; set; }
        public string bm_djlx_zsz { get; set; }
        #endregion
    }
}
