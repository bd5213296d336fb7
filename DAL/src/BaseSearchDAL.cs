/*
 * Base class for product-search data access. It gives subclasses a product lookup by id and a
 * shared log named SYSLOG.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using log4net;

namespace DAL
{
    public class BaseSearchDAL : BaseDAL<Tb_Shopsp>
    {
        public BaseSearchDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }
        protected List<Model.Tb_Shopsp> GetSpById(string id)
        {
            // Rows marked deleted or with flag_state 2 or 9 are left out, so the list can be empty
            // even for a known id.
            string strsql = "select * from tb_shopsp where flag_delete = 0 and flag_state not in ('2','9') and id = @id";
            return this.QueryList<Model.Tb_Shopsp>(strsql, new { id }).ToList();
        }

        protected static ILog Log = LogManager.GetLogger("SYSLOG");

    }
}
