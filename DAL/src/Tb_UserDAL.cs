/*
 * Handles tb_user rows. It supports insert, count, lookup by filter object or by name pair,
 * partial update, and a list of active users whose shop is active.
 */
using Model;
using Model.Enums;
using System.Linq;
using System.Collections.Generic;

namespace DAL
{
    public class Tb_UserDAL : BaseDAL<Tb_User>
    {
        public Tb_UserDAL(FlagDbType type) : base(type) { }

        public long Add(Tb_User user)
        {
            return Insert(user);
        }

        public int GetCount()
        {
            return Count();
        }

        public Tb_User GetItem(object param = null)
        {
            var sql = "select * from tb_user";
            // the filter object becomes the WHERE
            return this.QueryModel(sql + Dapper.DbConnectionExtension.WhereSql(param), param);
        }

        public bool Update(Tb_User model)
        {
            return UpdatePart(model);
        }


        public Tb_User GetChild(string username, string parentname)
        {
            // The exists clause only checks that some user named parentname is present and does
            // not link that row to the returned user. The username's row comes back only when both
            // names are found.
            string sql = "select * from tb_user where username=@username and exists(select 1 from tb_user where username=@parentname)";
            return QueryModel(sql, new { username, parentname });
        }

        public List<Tb_User> GetList()
        {
            // Keeps users with flag_state 1 whose id_shop points at an undeleted shop with
            // flag_state 1. Users without such a shop are dropped.
            var sql = string.Format("select * from tb_user db where db.flag_state = 1 and exists ( select id from tb_shop where id = db.id_shop and flag_delete = 0 and flag_state = 1)");
            return this.QueryList<Tb_User>(sql).ToList();
        }
    }
}
