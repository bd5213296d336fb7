/*
 * Body counterpart of Thead, but typed with Tablerowset1 rather than Tablerowset.
 */
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// 商品表格表体
    /// </summary>
    public class Tbody
    {
        public List<Tablerowset1> tableRowSet { get; set; }
    }
}
