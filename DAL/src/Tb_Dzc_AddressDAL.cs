/*
 * Lists all tb_dzc_address rows and inserts a list of them through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_Dzc_AddressDAL : BaseDAL<Tb_Dzc_Address>
    {
        public Tb_Dzc_AddressDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 获得dzc的地址
        /// </summary>
        public List<Tb_Dzc_Address> Get()
        {
            // The format string has no placeholders, so the SQL runs as written and returns every
            // row with no filter.
            string strSql = string.Format(@"select * from tb_dzc_address ");
            return this.QueryList(strSql).ToList();
        }
        /// <summary>
        /// 增加多个类型
        /// </summary>
        /// <param name="list">实体</param>
        public Int64 Add(List<Tb_Dzc_Address> list)
        {
            return this.Insert(list);
        }
    }
}
