/*
 * Reads tb_pay_config rows matching the caller's filter object through the base query.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_Pay_ConfigDAL : BaseDAL<Tb_Pay_Config>
    {
        public Tb_Pay_ConfigDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
        }

        /// <summary>
        /// 获得支付配置信息
        /// </summary>
        /// <param name="param">查询条件</param>
        public List<Tb_Pay_Config> Get(object param)
        {
            return this.QueryList<Tb_Pay_Config>(param).ToList();
        }
    }
}
