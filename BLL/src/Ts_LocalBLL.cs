using DAL;
using Model;
using System.Collections.Generic;

namespace BLL
{
    /// <summary>
    /// Local key/value settings keyed by bm. Tb_ShopBLL.GetName, for example, reads the mc_shop
    /// entry from here.
    /// </summary>
    public class Ts_LocalBLL:BaseBLL
    {
        readonly Ts_LocalDAL paramDAL = new Ts_LocalDAL(dbType);

        /// <summary>
        /// 获取设置
        /// </summary>
        /// <returns></returns>
        public List<Ts_Local> Get()
        {
            return paramDAL.Get();
        }

        /// <summary>
        /// 根据编码获取配置项
        /// </summary>
        /// <param name="bm"></param>
        /// <returns></returns>
        public Ts_Local GetItem(string bm)
        {
            // Looks up a single setting by its bm code.
            return paramDAL.GetItem(bm);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="locals"></param>
        /// <returns></returns>
        public long AddRang(List<Ts_Local> locals)
        {
            return paramDAL.AddRang(locals);
        }

        /// <summary>
        /// 存储
        /// </summary>
        /// <param name="local"></param>
        /// <returns></returns>
        public int Add(Ts_Local local)
        {
            return paramDAL.Add(local);
        }
    }
}
