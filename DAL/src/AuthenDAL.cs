using System.Collections.Generic;
using System.Linq;

using Model;
using Dapper;

namespace DAL
{
    public class AuthenDAL : BaseDAL<Authen>
    {
        public AuthenDAL(Model.Enums.FlagDbType type, string connection = null)
            :base(type, connection)
        {

        }

        /// <summary>
        /// Returns one row per enabled, unstopped function granted to any live role of the user; a
        /// function granted by two roles comes back twice.
        /// </summary>
        public List<Authen> GetFunctionAuthen(string id_user)
        {
            string sql = @"select a.maxvalue, a.minvalue, b.bm, b.mc, b.version, b.flag_type from tb_role_pos_function a, tb_pos_function b where a.id_pos_function = b.id and a.flag_use = 1 and b.flag_stop = 0 and a.id_role in (select id_role from tb_user_role where id_user = @id_user and flag_delete = 0 )";
            return this.QueryList<Authen>(sql, new { id_user }).ToList();
        }

        /// <summary>
        /// Each live data-authority row of each live role of the user gives its bm (which
        /// AuthenMgrBLL.GetDataAuthen filters on) and flag_type; an empty list means no data rights.
        /// </summary>
        public List<Authen> GetDataAuthen(string id_user)
        {
            string sql = @"select bm, flag_lx as flag_type from tb_role_dataauthority where id_role in (select id_role from tb_user_role where id_user = @id_user and flag_delete = 0) and flag_delete = 0";
            return this.QueryList<Authen>(sql, new { id_user }).ToList();
        }

        /// <summary>
        /// Only throws or returns true, since opening the connection either succeeds or raises.
        /// </summary>
        public bool IsConnected()
        {
            return base.IsDbConnected();
        }
    }
}
