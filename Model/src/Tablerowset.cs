/*
 * A header row of a template table, holding its Columnset cells.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 表头行
    /// </summary>
    public class Tablerowset
    {
        public List<Columnset> columnSet { get; set; }
    }
}
