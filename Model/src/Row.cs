using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 打印模板的一行
    /// </summary>
    public class Row
    {
        /// <summary>
        /// 空行数
        /// </summary>
        public int blankNumber { get; set; }
        /// <summary>
        /// 行后打印分隔线
        /// </summary>
        public bool showLine { get; set; }
        public List<Component> components { get; set; }
    }
}
