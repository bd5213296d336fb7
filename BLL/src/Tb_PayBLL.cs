/*
 * Returns every Tb_Pay row, unfiltered, from a DAL bound to the inherited database type.
 */
using DAL;
using Model;
using System.Collections.Generic;

namespace BLL
{
    public class Tb_PayBLL : BaseBLL
    {
        readonly Tb_PayDAL DAL = new Tb_PayDAL(dbType);

        public List<Tb_Pay> Get()
        {
            return DAL.GetList();
        }
    }
}
