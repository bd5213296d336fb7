/*
 * One goods item from the frxs service; only retailPrice is a decimal, and every other field stays
 * text.
 */
namespace Model
{
    /// <summary>
    /// 零售通（frxs）商品
    /// </summary>
    public class FrxsDataModel
    {
        public string id { get; set; }
        public string itemCode { get; set; }
        public string itemName { get; set; }
        public decimal retailPrice { get; set; }
        public string unitName { get; set; }
    }
}
