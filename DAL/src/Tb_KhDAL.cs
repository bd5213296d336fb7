/*
 * Lists tb_kh rows, either the fixed active set or by a caller's filter object.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_KhDAL : BaseDAL<Tb_Kh>
    {
        public Tb_KhDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }
        /// <summary>
        /// 获得正常客户列表
        /// </summary>        
        public List<Tb_Kh> Get()
        {
            // Only rows with flag_delete 0 and flag_state 1 are returned, ordered by mc.
            string strSql = string.Format(@"select * from tb_kh where flag_delete =0 and flag_state=1 order by mc");
            return this.QueryList(strSql).ToList();
        }
        /// <summary>
        /// 获得正常列表
        /// </summary>
        public List<Tb_Kh> Get(object param)
        {
            // This overload adds none of those flags itself, so param alone decides which rows
            // come back.
            return base.QueryList<Tb_Kh>(param).ToList();
        }

    }
}
