/*
 * One body cell of a print-template table; unlike the header Columnset, it also carries a
 * placeholder and a label.
 */
namespace Model
{
    /// <summary>
    /// 表体列（placeholder 为商品字段键）
    /// </summary>
    public class Columnset1
    {
        public bool isShow { get; set; }
        public string value { get; set; }
        public string width { get; set; }
        public string placeholder { get; set; }
        public string label { get; set; }
        public ValueStyle valueStyle { get; set; }
    }
}
