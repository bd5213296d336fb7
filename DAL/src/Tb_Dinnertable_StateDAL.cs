/*
 * Reads and updates dining-table state. It lists every active table with default state values when
 * no state row exists. It also counts rows, reads the largest nlast, applies partial updates and
 * fetches single rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Dapper;

namespace DAL
{
    public class Tb_Dinnertable_StateDAL : BaseDAL<Tb_Dinnertable_State>
    {
        public Tb_Dinnertable_StateDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 重载 查询
        /// </summary>
        public List<Tb_Dinnertable_State> GetList(object param = null)
        {
            // A table without a state row still appears, with flag_state 1 and flag_delete 0
            // supplied by ifnull. The SQL has no placeholders, so param adds no filter.
            string strSql = @"select ifnull(b.flag_state,1) flag_state,a.mc,ifnull(b.flag_delete,0) flag_delete 
                            from tb_dinnertable a 
                            left join tb_dinnertable_state b 
                            on a.id=b.dinnertable          
                            WHERE a.flag_delete=0 and a.flag_stop=0";
            return this.QueryList<Tb_Dinnertable_State>(strSql, param).ToList();
        }
        /// <summary>
        /// 获得总数
        /// </summary>
        public int GetCount(object param)
        {
            return base.Count(param);
        }
        /// <summary>
        /// 获得最大时间
        /// </summary>
        public Int64 GetNlast(object param = null)
        {
            // param is ignored, and the maximum is taken over the whole state table.
            string strSql = @"select max(nlast) from tb_dinnertable_state";
            Int64 r;
            // An empty table gives a null maximum, which becomes an empty string, so TryParse
            // fails and the result is 0.
            Int64.TryParse(base.ExecuteScalar(strSql, null) + "", out r);
            return r;
        }
        /// <summary>
        /// 更新餐台状态
        /// </summary>
        public bool Update(Tb_Dinnertable_State model)
        {
            return base.UpdatePart(model);
        }
        /// <summary>
        /// 获得单个
        /// </summary>
        public Tb_Dinnertable_State GetItem(object param)
        {
             // Returns null when no state row matches param.
             return base.QueryList<Tb_Dinnertable_State>(param).FirstOrDefault();
        }
    }
}
