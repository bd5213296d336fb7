/*
 * Returns the adverts that match flag_type 1 and flag 0 in the DAL query, keeping only those whose
 * id_shop is "0" or the current shop's id.
 */
using DAL;
using Model;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class Tb_AdvertBLL : BaseBLL
    {
        public List<Tb_Advert> GetList()
        {
            Tb_AdvertDAL dal = new Tb_AdvertDAL(dbType);
            var m = new { flag_type = 1, flag = 0 };
            var list = dal.GetList(m);
            return list.ToList().Where(t => t.id_shop == "0" || t.id_shop == id_shop).ToList();
        }
    }
}
