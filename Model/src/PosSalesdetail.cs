/*
 * One detail line of a sale sent to frxs; lineNo numbers the line, and the prices, quantity and
 * amounts are decimals.
 */
namespace Model
{
    /// <summary>
    /// 零售通（frxs）销售明细
    /// </summary>
    public class PosSalesdetail
    {
        public int lineNo { get; set; }
        public string itemId { get; set; }
        public string itemCode { get; set; }
        public string itemName { get; set; }
        public decimal retailPrice { get; set; }
        public decimal salesPrice { get; set; }
        public decimal salesQty { get; set; }
        /// <summary>
        /// salesAmt is a stored value, not derived from salesPrice and salesQty, so callers must
        /// fill it consistently.
        /// </summary>
        public decimal salesAmt { get; set; }
        public decimal singleDiscAmt { get; set; }
        public decimal tTLDiscAmt { get; set; }
    }
}
