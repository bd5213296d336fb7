/*
 * Header totals of a sale sent to frxs. All five are decimals stored as given, with no check here
 * against the detail lines.
 */
namespace Model
{
    /// <summary>
    /// 零售通（frxs）销售单头
    /// </summary>
    public class PosSalesh
    {
        public decimal payAmt { get; set; }
        public decimal retailAmt { get; set; }
        public decimal salesAmt { get; set; }
        public decimal salesQty { get; set; }
        public decimal tTLDiscAmt { get; set; }
    }
}
