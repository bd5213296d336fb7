/*
 * Counts rows in the temporary database rather than the inherited dbType.
 */
using DAL;

namespace BLL
{
    public class Td_Id_BillBLL : BaseBLL
    {
        Td_Id_BillDAL DAL = new Td_Id_BillDAL(Model.Enums.FlagDbType.Temporary);

        public int GetCount()
        {
            return DAL.GetCount();
        }
    }
}
