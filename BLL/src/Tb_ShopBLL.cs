/*
 * Reads shop rows through one Tb_ShopDAL and filters them by the inherited id_shop. A row whose id
 * equals it is the current shop, rows whose id_shop_ps equals it form the second list, and the
 * current row's mc is the short name.
 */
using DAL;
using Model;
using System.Collections.Generic;
using System.Linq;

namespace BLL
{
    public class Tb_ShopBLL : BaseBLL
    {
        readonly Tb_ShopDAL shopDAL = new Tb_ShopDAL(dbType);

        /// <summary>
        /// 获取设置
        /// </summary>
        /// <returns></returns>
        public List<Tb_Shop> Get()
        {
            return shopDAL.Get();
        }

        /// <summary>
        /// 获取配送中心
        /// </summary>
        /// <returns></returns>
        public List<Tb_Shop> GetPsShop()
        {
            var list = shopDAL.Get();
            // A null list from the DAL is returned as null, not as an empty list.
            if (list == null)
            {
                return null;
            }

            return list.Where(t => t.id_shop_ps == id_shop).ToList();
        }

        #region 获取门店简称
        /// <summary>
        /// 获取门店简称
        /// </summary>
        /// <returns></returns>
        public string GetName()
        {
            string result = string.Empty;
            var tb_shop = Get().FirstOrDefault(t => t.id == id_shop);
            result = tb_shop?.mc;
            // If no shop row matches or its mc is empty, the name falls back to the local setting
            // whose bm is "mc_shop". If neither exists, the result is null.
            if (string.IsNullOrEmpty(result))
            {
                Ts_LocalDAL local = new Ts_LocalDAL(dbType);
                var list = local.Get();
                var local_ = list.FirstOrDefault(t => t.bm == "mc_shop");
                result = local_?.value;
            }

            return result;
        }
        #endregion

        #region 商家基本信息
        /// <summary>
        /// 商家基本信息
        /// </summary>
        /// <returns></returns>
        public Tb_Shop GetCurrentShop()
        {
            var list = shopDAL.Get();
            if (list == null)
            {
                return null;
            }

            // Returns null both when the list is null and when no row has the current id_shop.
            return list.Where(t => t.id == id_shop).FirstOrDefault();
        } 
        #endregion
    }
}
