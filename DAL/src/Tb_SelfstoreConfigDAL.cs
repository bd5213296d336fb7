/*
 * Reads tb_selfstoreconfig rows through the base query.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_SelfstoreConfigDAL : BaseDAL<Tb_SelfstoreConfig>
    {
        public Tb_SelfstoreConfigDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }

        /// <summary>
        /// 获得
        /// </summary>
        public List<Tb_SelfstoreConfig> Get()
        {

            // No filter object is given, so the base query receives no conditions from this
            // method.
            return this.QueryList<Tb_SelfstoreConfig>().ToList();
        }
    }
}
