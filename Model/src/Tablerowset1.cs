/*
 * A body row of a template table, holding Columnset1 cells with their goods field keys.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 表体行
    /// </summary>
    public class Tablerowset1
    {
        public List<Columnset1> columnSet { get; set; }
    }
}
