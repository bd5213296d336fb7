/*
 * Returns every Ts_Project_Receive row through the base class query, with no filter.
 */
using System.Collections.Generic;
using Model;
using Model.Enums;
using System.Linq;

namespace DAL
{
    public class Ts_Project_ReceiveDAL : BaseDAL<Ts_Project_Receive>
    {
        public Ts_Project_ReceiveDAL(FlagDbType type) : base(type) { }

        public List<Ts_Project_Receive> GetList()
        {
            return this.QueryList<Ts_Project_Receive>().ToList();
        }
    }
}
