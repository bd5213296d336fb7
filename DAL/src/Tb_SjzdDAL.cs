/*
 * Reads tb_sjzd rows by an optional filter object through the base query.
 */
using System.Collections.Generic;
using System.Linq;
using Model;


namespace DAL
{
    public class Tb_SjzdDAL : BaseDAL<Tb_Sjzd>
    {
        public Tb_SjzdDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }
        /// <summary>
        /// 获得
        /// </summary>
        public List<Tb_Sjzd> GetList(object param = null)
        {
            return this.QueryList<Tb_Sjzd>(param).ToList();
        }
    }
}
