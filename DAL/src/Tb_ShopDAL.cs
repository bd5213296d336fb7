/*
 * Reads shops from tb_shop, either all undeleted shops with flag_state 1 sorted by mc, or the
 * first row that matches a filter object.
 */
using System.Collections.Generic;
using Model;
using Model.Enums;
using System.Linq;

namespace DAL
{
    public class Tb_ShopDAL : BaseDAL<Tb_Shop>
    {
        public Tb_ShopDAL(FlagDbType type) : base(type) { }

        public List<Tb_Shop> Get()
        {
            var sql = string.Format(@"select * from tb_shop where flag_delete=0 and flag_state=1 order by mc");
            return this.QueryList<Tb_Shop>(sql).ToList();
        }

        /// <summary>
        /// Takes only the first match and gives null when no row matches the filter.
        /// </summary>
        public Tb_Shop GetItem(object param)
        {
            return QueryList<Tb_Shop>(param, null, "*").FirstOrDefault();
        }
    }
}
