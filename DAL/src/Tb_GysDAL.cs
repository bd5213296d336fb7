/*
 * Lists tb_gys rows that are not deleted, ordered by mc.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_GysDAL : BaseDAL<Tb_Gys>
    {
        public Tb_GysDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }
        /// <summary>
        /// 获得
        /// </summary>
        public List<Tb_Gys> Get()
        {
            // Each row gets the constant id_father '0', so every row carries the same parent
            // value.
            string strSql = string.Format(@"select *,'0' as id_father from tb_gys where flag_delete =0 order by mc");
            return this.QueryList(strSql).ToList();
        }
    }
}
