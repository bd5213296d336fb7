/*
 * Inserts Tz_Hy_Czflow records and lists all records that share one id_lsjb value.
 */
using Dapper;
using Model;
using Model.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public class Tz_Hy_CzflowDAL : BaseDAL<Tz_Hy_Czflow>
    {
        public Tz_Hy_CzflowDAL(FlagDbType type) : base(type) { }

        public int Add(Tz_Hy_Czflow model)
        {
            return this.Insert(model);
        }

        /// <summary>
        /// Gives an empty list, not null, when nothing matches.
        /// </summary>
        public List<Tz_Hy_Czflow> GetList(string id_lsjb)
        {
            var sql = "select * from tz_hy_czflow where id_lsjb=@id_lsjb";
            return this.QueryList<Tz_Hy_Czflow>(sql, new { id_lsjb }).ToList();
        }
    }
}
