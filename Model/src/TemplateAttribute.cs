/*
 * Row list of a print layout; the list stays null until something assigns it.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 打印模板布局（Ts_Print_Template.Attribute 的一段）
    /// </summary>
    public class TemplateAttribute
    {
        public List<Row> rows { get; set; }
    }
}
