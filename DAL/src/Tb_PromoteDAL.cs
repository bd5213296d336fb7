/*
 * Loads the current special-price promotions that apply to one shop, linking each promotion to its
 * shop rows through id_bill.
 */
using Model;
using Model.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public class Tb_PromoteDAL : BaseDAL<Tb_Promote>
    {
        public Tb_PromoteDAL(FlagDbType type) : base(type) { }

        public List<Tb_Promote> Get(string id_shop)
        {
            // Keeps style 'dp' and preferential 'tj' promotions whose day_b to day_e range
            // contains the current server time. result_1 comes back as dj with seven decimal
            // places. time_b and time_e are returned but not checked here. A tb_promote_shop row
            // with id_shop '0' matches any shop passed in.
            var sql = string.Format(@"select b.id_object,cast(b.result_1 as decimal(18,7)) as dj,day_b,day_e,time_b,time_e from tb_promote b where b.style = 'dp'  and b.preferential = 'tj'
                                     and b.day_b <= getdate() and getdate() <= b.day_e and b.flag_stop = 0 and b.flag_delete = 0
                                     and exists(select id_bill from tb_promote_shop where id_bill = b.id_bill 
                                     and (id_shop = '0' or id_shop = @id_shop))");

            return this.QueryList<Tb_Promote>(sql, new { id_shop }).ToList();
        }
    }
}
