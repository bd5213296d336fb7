/*
 * Reads tb_kh_sp rows as Tb_Kh_Sp models through the shared base data access class, skipping rows
 * marked deleted.
 */
using Model;
using Model.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public class Tb_Kh_SpDAL : BaseDAL<Tb_Kh_Sp>
    {
        public Tb_Kh_SpDAL(FlagDbType type) : base(type) { }

        public List<Tb_Kh_Sp> Get()
        {
            var sql = string.Format(@"select * from tb_kh_sp where flag_delete=0");
            return this.QueryList<Tb_Kh_Sp>(sql).ToList();
        }
    }
}
