/*
 * One header cell of a print-template table, collected by Tablerowset into a header row.
 */
namespace Model
{
    /// <summary>
    /// 表头列（width 为百分比文本）
    /// </summary>
    public class Columnset
    {
        public bool isShow { get; set; }
        public string value { get; set; }
        public string width { get; set; }
        public ValueStyle valueStyle { get; set; }
    }
}
