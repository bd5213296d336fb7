/*
 * Header counterpart of Tbody, typed with Tablerowset rather than Tablerowset1.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 商品表格表头
    /// </summary>
    public class Thead
    {
        public List<Tablerowset> tableRowSet { get; set; }
    }
}
