/*
 * Reads all shop parameter rows and looks up a single ts_parm_pos setting by its code.
 */
using System.Collections.Generic;
using Model;
using System.Linq;
using Model.Enums;
using Dapper;

namespace DAL
{
    public class Ts_Parm_ShopDAL : BaseDAL<Ts_Parm_Shop>
    {
        public Ts_Parm_ShopDAL(FlagDbType type) : base(type) { }

        public List<Ts_Parm_Shop> Get()
        {
            return this.QueryList<Ts_Parm_Shop>().ToList();
        }

        /// <summary>
        /// Gives null when no row has that parmcode.
        /// </summary>
        public Ts_Parm_Pos GetParmPos(string code)
        {
            // ts_parm_pos keys its settings on parmcode (there is no column code)
            return this.QueryList<Ts_Parm_Pos>(new { parmcode = code }).FirstOrDefault();
        }
    }
}
