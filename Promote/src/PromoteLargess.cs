using System.Collections.Generic;

namespace Promote
{
    /// <summary>
    /// 赠品/加价购：id_dj_largess 为 0 是赠品，大于 0 是加价购单价；id_sl_largess 为可选数量
    /// </summary>
    public class PromoteLargess
    {
        public decimal id_dj_largess { get; set; }
        public decimal id_sl_largess { get; set; }
        /// <summary>true 为赠品，false 为加价购</summary>
        public bool is_largess { get; set; }
        /// <summary>促销规则序号（从 1 起）</summary>
        public int li_rule_xh { get; set; }
        public string ls_cx_rule_name { get; set; }
        public string ls_cx_style_name { get; set; }
        /// <summary>促销单号，即触发商品行的 id_billcx</summary>
        public string ls_dh { get; set; }
        public List<PromoteLargessDetail> LargessDetails { get; set; }
    }
}
