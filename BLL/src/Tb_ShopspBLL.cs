/*
 * Passes product reads and writes straight through to a Tb_ShopspDAL bound to the inherited
 * database type. The barcode lookup is the exception: it goes to the remote service instead of the
 * local database. The dynamic parameters are forwarded unchanged, so their shape is whatever the
 * DAL query expects, and the DAL overload that runs is bound at run time.
 */
using DAL;
using Model;
using Utility;
using System.Collections.Generic;

namespace BLL
{
    public class Tb_ShopspBLL : BaseBLL
    {
        private readonly Tb_ShopspDAL DAL = new Tb_ShopspDAL(dbType);

        public List<Tb_Shopsp> GetListByCondition(string condition = null)
        {
            return DAL.GetListByCondition(condition);
        }

        public List<Tb_Shopsp> GetListByIdSpfl(dynamic param)
        {
            return DAL.GetListByIdSpfl(param);
        }

        public List<Tb_Shopsp> GetList(dynamic param)
        {
            return DAL.GetList(param);
        }

        public long AddRang(List<Tb_Shopsp> list)
        {
            return DAL.AddRang(list);
        }

        /// <summary>
        /// 获取商品
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public Tb_Shopsp GetItem(dynamic param)
        {
            return DAL.GetItem(param);
        }

        /// <summary>
        /// 修改商品
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(Tb_Shopsp model)
        {
            return DAL.Update(model);
        }

        public BaseResult GetShopspByBarcode(string barcode)
        {
            var result = new BaseResult
            {
                Success = true
            };
            // Following the inline note, query_type "0" limits the lookup to single-item barcodes.
            // id_shop and id_masteruser come from the inherited context.
            var paramD = new Dictionary<string, string>()
            {
                {"id_shop" ,id_shop},
                {"id_masteruser" ,id_masteruser},
                {"barcode" ,barcode},
                {"query_type" ,"0"} //0-单品码查询 1-套装码查询
            };

            var serResult = DoPost(ApiUrl.GetShopspByBarcode, paramD);

            // Success mirrors a Done service state. The service message and data are copied
            // unchanged, and Level is left at its default.
            result.Success = serResult.State == ServiceState.Done;
            result.Message.Add( serResult.Message );
            result.Data = serResult.Data;
            return result;
        }
    }
}
