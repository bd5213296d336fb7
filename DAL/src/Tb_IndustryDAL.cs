/*
 * Lists every tb_industry row for display.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_IndustryDAL : BaseDAL<Tb_Industry>
    {
        public Tb_IndustryDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }
        /// <summary>
        /// 获得行业列表
        /// </summary>        
        public List<Tb_Industry> Get()
        {
            // No filter is applied, and rows come back in sort_id order.
            string strSql = string.Format(@"select * from tb_industry order by sort_id");
            return this.QueryList(strSql).ToList();
        }
    }
}
