/*
 * Reads payment rows for sale bills across live and history tables, and reads and partly updates
 * POS payment rows.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Model.Enums;

namespace DAL
{
    public class Td_Ls_SkDAL : BaseDAL<Td_Ls_Sk>
    {
        public Td_Ls_SkDAL(FlagDbType type)
            : base(type)
        {

        }

        public List<Td_Ls_Sk> GetList(string id_lsjb)
        {
            // The payment rows of the shift's bills; a bill without payment gives no row. Results
            // come from both the live and the history tables.
            string strSql = @"select b.* from td_ls_1 a join td_ls_sk b on a.id = b.id_bill where a.id_lsjb=@id_lsjb union all 
                            select b.* from td_ls_1c a join td_ls_skc b on a.id = b.id_bill where a.id_lsjb=@id_lsjb";
            // Both halves bind the same @id_lsjb, and rows from td_ls_skc map to Td_Ls_Sk as well.
            return QueryList<Td_Ls_Sk>(strSql, new { id_lsjb }).ToList();
        }
    }

    public class Td_Pos_SkDAL : BaseDAL<Td_Pos_Sk>
    {
        public Td_Pos_SkDAL(FlagDbType type)
            : base(type)
        {

        }

        public List<Td_Pos_Sk> GetList(object param)
        {
            return QueryList<Td_Pos_Sk>(param).ToList();
        }

        public Td_Pos_Sk GetItem(object param)
        {
            // Gives null when no POS payment matches the param object, and only the first when
            // several do.
            return QueryList<Td_Pos_Sk>(param).FirstOrDefault();
        }

        public bool Update(Td_Pos_Sk model)
        {
            // The boolean from UpdatePart is returned unchanged.
            return UpdatePart(model);
        }
    }
}
