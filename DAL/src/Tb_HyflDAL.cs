/*
 * Reads tb_hyfl rows by filter object, as one row or as a list, through the base query.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Dapper;

namespace DAL
{
    public class Tb_HyflDAL : BaseDAL<Tb_Hyfl>
    {
        public Tb_HyflDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 查询一个
        /// </summary>
        /// <param name="param">查询条件</param>
        public Tb_Hyfl GetItem(object param)
        {
            // Returns the first match, or null when none matches.
            return base.QueryList<Tb_Hyfl>(param).FirstOrDefault();
        }
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <param name="param">查询条件</param>
        public List<Tb_Hyfl> GetList(object param)
        {
            // Returns an empty list when nothing matches.
            return base.QueryList<Tb_Hyfl>(param).ToList();
        }
    }
}
