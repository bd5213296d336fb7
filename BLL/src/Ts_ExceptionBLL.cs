/*
 * Deletes the exception record for an id_bill from the temporary database and returns the DAL's
 * bool.
 */
using DAL;
using Model;

namespace BLL
{
    public class Ts_ExceptionBLL:BaseBLL
    {
        readonly Ts_ExceptionDAL DAL = new Ts_ExceptionDAL(Model.Enums.FlagDbType.Temporary);
        public bool Delete(string id_bill)
        {
            return DAL.Delete(id_bill);
        }
    }
}
