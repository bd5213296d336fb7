/*
 * Reads dining tables: plain lists and single items through the base query, plus a paged view that
 * joins each table to its state row and its area name.
 */
using System.Collections.Generic;
using System.Linq;
using Model;



namespace DAL
{
    public class Tb_DinnertableDAL : BaseDAL<Tb_Dinnertable>
    {
        public Tb_DinnertableDAL(Model.Enums.FlagDbType type) : base(type)
        {
        }

        /// <summary>
        /// 获得所有
        /// </summary>
        public List<Tb_Dinnertable> GetAll(object param)
        {
            return base.QueryList<Tb_Dinnertable>(param).ToList();
        }
        /// <summary>
        /// 获得餐台分页
        /// </summary>
        public PageData<Tb_Dinnertable_Query> GetPage(PageParameters pcp, object param)
        {
            // ShowField and Sql are written onto the caller's pcp, replacing what it held. The
            // left joins keep tables that have no state or area row, and their joined columns come
            // back null.
            pcp.ShowField = "a.*,b.flag_state,b.rq_dinner,b.je_dinner,b.dinnerrs,b.dh_ls,c.mc mc_area,b.id_bill";
            pcp.Sql = @"tb_dinnertable a 
                        left join tb_dinnertable_state b 
                        on a.id=b.dinnertable
                        left join tb_dinnerarea c
                        on c.id=a.id_area ";
            return base.PageList<Tb_Dinnertable_Query>(pcp, param);
        }
        /// <summary>
        /// 查询一个
        /// </summary>
        public Tb_Dinnertable GetItem(object param)
        {
            // FirstOrDefault gives null when no row matches param.
            return base.QueryList<Tb_Dinnertable>(param).FirstOrDefault();
        }
    }
}
