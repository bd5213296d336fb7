/*
 * Returns Td_Ls_1 rows between the rq_b and rq_e strings, read from the temporary database.
 */
using DAL;
using Model;
using System.Collections.Generic;

namespace BLL
{
    public class Td_Ls_1cBLL : BaseBLL
    {
        Td_Ls_1cDAL DAL = new Td_Ls_1cDAL(Model.Enums.FlagDbType.Temporary);

        public List<Td_Ls_1> GetList(string rq_b, string rq_e)
        {
            return DAL.GetList(rq_b, rq_e);
        }
    }
}
