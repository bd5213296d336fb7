using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 促销赠品/加价购（由 Promote.PromoteLargess 复制而来，FrmLargess 供顾客选择）
    /// </summary>
    public class Largess
    {
        /// <summary>
        /// 单价：0 为赠品，大于 0 为加价购
        /// </summary>
        public decimal id_dj_largess { get; set; }
        /// <summary>
        /// 可选数量
        /// </summary>
        public decimal id_sl_largess { get; set; }
        /// <summary>
        /// 是否赠品
        /// </summary>
        public bool is_largess { get; set; }
        /// <summary>
        /// 促销规则序号
        /// </summary>
        public int li_rule_xh { get; set; }
        /// <summary>
        /// 促销规则名称
        /// </summary>
        public string ls_cx_rule_name { get; set; }
        /// <summary>
        /// 促销方式名称
        /// </summary>
        public string ls_cx_style_name { get; set; }
        /// <summary>
        /// 促销单号（赠品行的 id_billcx）
        /// </summary>
        public string ls_dh { get; set; }
        /// <summary>
        /// 可选商品
        /// </summary>
        public List<LargessItems> LargessDetails { get; set; }
    }
}
