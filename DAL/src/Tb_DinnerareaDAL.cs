/*
 * Data access for dining-area rows. It covers bulk insert, delete, count and listing, and each
 * method is a one-line call to a BaseDAL member with no SQL of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_DinnerareaDAL : BaseDAL<Tb_Dinnerarea>
    {
        public Tb_DinnerareaDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 增加多个类型
        /// </summary>
        /// <param name="list">实体</param>
        public Int64 Add(List<Tb_Dinnerarea> list)
        {
            // The whole list goes to the base Insert in one call, and its Int64 result is returned
            // unchecked.
            return this.Insert(list);
        }
        /// <summary>
        /// 删除全部
        /// </summary>
        public bool Delete()
        {
            return base.Delete<Tb_Dinnerarea>();
        }
        /// <summary>
        /// 获得总数
        /// </summary>
        public int GetCount()
        {
            return this.Count();
        }
        /// <summary>
        /// 获得 包区列表
        /// </summary>
        public List<Tb_Dinnerarea> GetList(object param = null)
        {
            // A null param is passed on unchanged to the base query.
            return this.QueryList<Tb_Dinnerarea>(param).ToList();
        }
    }
}
