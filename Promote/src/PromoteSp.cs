/*
 * Holds one cart line as auto-properties only. There is no constructor, validation or computed
 * member, so nothing here keeps dj, je, sl and the promotion fields consistent with each other.
 * Any such rule belongs to the code that fills or reads the object. Numeric fields start at 0 and
 * strings at null until assigned, so readers of an untouched row must expect null text fields.
 */
namespace Promote
{
    /// <summary>
    /// 促销引擎的商品行：PriceBase 按 xh 把购物车行传入，引擎把促销结果写回这些字段
    /// </summary>
    public class PromoteSp
    {
        public int xh { get; set; }
        /// <summary>折后单价（dj * zk）</summary>
        public decimal dj { get; set; }
        public decimal dj_ls { get; set; }
        /// <summary>非 0 表示该行已按会员价计价</summary>
        public int is_dj_hy { get; set; }
        public string barcode { get; set; }
        public string bm { get; set; }
        public string bm_djlx { get; set; }
        public string id_sp { get; set; }
        public string id_shopsp { get; set; }
        public string dw { get; set; }
        public string id_shop { get; set; }
        public string id_spfl { get; set; }
        public decimal je { get; set; }
        public decimal sl { get; set; }
        public string mc { get; set; }
        public string zh_group { get; set; }

        /// <summary>参与促销的数量</summary>
        public decimal sl_cx { get; set; }
        /// <summary>促销优惠金额</summary>
        public decimal je_yh { get; set; }
        public string cx_style_name { get; set; }
        public string cx_rule_name { get; set; }
        public string style { get; set; }
        public string preferential { get; set; }
        /// <summary>促销单号（tb_promote.id_bill）</summary>
        public string id_billcx { get; set; }
        public string cx_zh_group { get; set; }
        public string cx_examine { get; set; }
        public decimal sl_billxl { get; set; }
        public decimal sl_dbcx_xl { get; set; }
        public decimal sl_dbcx_hyxl { get; set; }
        /// <summary>
        /// sl_cx_zsz through bm_djlx_zsz parallel sl_cx, je_yh, cx_rule_name, id_billcx and
        /// bm_djlx; being separate properties, writing one set leaves the other set unchanged.
        /// </summary>
        public decimal sl_cx_zsz { get; set; }
        public decimal je_cx_yh_zsz { get; set; }
        public string rulename_cx_zsz { get; set; }
        public string id_billcx_zsz { get; set; }
        public string bm_djlx_zsz { get; set; }
        /// <summary>特价</summary>
        public decimal dj_tj_cx { get; set; }
    }
}
