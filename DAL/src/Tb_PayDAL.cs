/*
 * Lists the payment rows that are not stopped, ordered by flag_type, and exposes the base class
 * row count.
 */
using System;
using System.Collections.Generic;
using Model;
using System.Linq;
using Dapper;
using Model.Enums;

namespace DAL
{
    public class Tb_PayDAL : BaseDAL<Tb_Pay>
    {
        public Tb_PayDAL(FlagDbType type) : base(type) { }

        public List<Tb_Pay> GetList()
        {
            string sql = string.Format(@"select * from tb_pay where flag_stop=0 order by flag_type");
            return this.QueryList<Tb_Pay>(sql).ToList();
        }

        /// <summary>
        /// Returns the base class count unchanged.
        /// </summary>
        public int Count()
        {
            return base.Count();
        }
    }
}
