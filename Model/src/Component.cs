/*
 * One element of a print-template row: Row keeps a list of these. thead and tbody describe the
 * goods table that a grid component lays out.
 */
namespace Model
{
    /// <summary>
    /// 打印模板组件：text、gridShowChildren（商品表格）、logo、img
    /// </summary>
    public class Component
    {
        public string type { get; set; }
        public bool isShow { get; set; }
        /// <summary>
        /// 会员信息打码
        /// </summary>
        public bool ischeck { get; set; }
        public string value { get; set; }
        /// <summary>
        /// 取值键 #{key} 或图片地址
        /// </summary>
        public string placeholder { get; set; }
        public string label { get; set; }
        public string user_label { get; set; }
        /// <summary>
        /// width is an int here, while the table cells in Columnset and Columnset1 keep their width
        /// as text.
        /// </summary>
        public int width { get; set; }
        public ValueStyle valueStyle { get; set; }
        public Thead thead { get; set; }
        public Tbody tbody { get; set; }
    }
}
