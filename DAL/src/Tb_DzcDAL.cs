/*
 * Data access for tb_dzc rows, offering a filtered list, bulk insert and single-row delete. Each
 * method passes straight through to the generic base methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_DzcDAL : BaseDAL<Tb_Dzc>
    {
        public Tb_DzcDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }
        /// <summary>
        /// 获得
        /// </summary>
        public List<Tb_Dzc> Get(object param = null)
        {
            return this.QueryList<Tb_Dzc>(param).ToList();
        }
        /// <summary>
        /// 增加多个类型
        /// </summary>
        /// <param name="list">实体</param>
        public Int64 Add(List<Tb_Dzc> list)
        {
            // The whole list is inserted in one base call, and its Int64 result is returned as is.
            return this.Insert(list);
        }
        /// <summary>
        /// 删除
        /// </summary>
        public bool Del(Tb_Dzc model)
        {
            return this.Delete(model);
        }
    }
}
