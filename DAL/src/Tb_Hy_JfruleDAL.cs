/*
 * Lists tb_hy_jfrule rows that are not deleted and are in effect on a given day.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Dapper;

namespace DAL
{
    public class Tb_Hy_JfruleDAL : BaseDAL<Tb_Hy_Jfrule>
    {
        public Tb_Hy_JfruleDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 查询规则列表
        /// </summary>
        /// <param name="dt">日期</param>
        public List<Tb_Hy_Jfrule> GetList(string dt)
        {
            // Both ends are inclusive, so a rule whose day_b or day_e equals dt is returned.
            string strSql = @"select * from tb_hy_jfrule where flag_delete = 0 and day_b <=@dt and day_e>=@dt";
            return this.QueryList(strSql, new { dt }).ToList();
        }
    }
}
