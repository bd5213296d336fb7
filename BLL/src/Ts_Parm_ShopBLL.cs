/*
 * Passes per-shop parameter reads through to the data layer. Saves a record by deleting it and
 * then inserting it, with both steps in one call to the data layer's ExecTransaction.
 */
using Model;
using DAL;
using Dapper;
using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// 单店参数
    /// </summary>
    public class Ts_Parm_ShopBLL : BaseBLL
    {
        readonly Ts_Parm_ShopDAL DAL = new Ts_Parm_ShopDAL(BaseBLL.dbType);
        public List<Ts_Parm_Shop> Get()
        {
            return DAL.Get();
        }
        public void Add(Ts_Parm_Shop model)
        {
            // The delete uses the model's values as they came in. id_shop is overwritten with the
            // inherited current-shop value only afterwards, so the inserted row carries the
            // current shop.
            DAL.ExecTransaction((conn, tran) =>
            {
                //先删除
                conn.Delete(model, tran);
                //再插入
                model.id_shop = id_shop;
                conn.Insert(model, tran);
            });
        }
        public void Delete(Ts_Parm_Shop model)
        {
            DAL.ExecTransaction((conn, tran) =>
            {
                //删除
                conn.Delete(model, tran);
            });
        }
        public Ts_Parm_Pos GetParmPos(string code)
        {
            return DAL.GetParmPos(code);
        }
    }
}
