namespace Model
{
    /// <summary>
    /// 可选的赠品/加价购商品
    /// </summary>
    public class LargessItems
    {
        /// <summary>
        /// 所选数量
        /// </summary>
        public decimal sl { get; set; }
        public string id_sp { get; set; }
        /// <summary>
        /// 零售价
        /// </summary>
        public decimal dj_ls { get; set; }
        public string dw { get; set; }
        public string mc { get; set; }
        public string barcode { get; set; }
    }
}
