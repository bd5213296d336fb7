/*
 * Describes one selectable product inside a PromoteLargess offer's LargessDetails list.
 */
namespace Promote
{
    /// <summary>
    /// 可选的赠品商品；sl 为顾客所选数量，初始为 0
    /// </summary>
    public class PromoteLargessDetail
    {
        public string id_sp { get; set; }
        public decimal sl { get; set; }
    }
}
