/*
 * Reads advertisement rows through the base generic query, passing the optional filter object
 * straight through.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Dapper;

namespace DAL
{
    public class Tb_AdvertDAL : BaseDAL<Tb_Advert>
    {
        public Tb_AdvertDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }
        /// <summary>
        /// 重载 查询
        /// </summary>
        public List<Tb_Advert> GetList(object param = null)
        {
            return base.QueryList<Tb_Advert>(param).ToList();
        }
    }
}
