/*
 * Reads and writes tb_shopsp product rows through the base data access class. It covers
 * filter-object lookups, a join to the product categories, lookups by category id, counts, bulk
 * insert and partial update.
 */
using System;
using Model;
using Model.Enums;
using System.Collections.Generic;
using System.Linq;

namespace DAL
{
    public class Tb_ShopspDAL : BaseDAL<Tb_Shopsp>
    {
        public Tb_ShopspDAL(FlagDbType type) : base(type) { }

        public List<Tb_Shopsp> GetList(object param)
        {
            return QueryList<Tb_Shopsp>(param, null, "*").ToList();
        }

        public Tb_Shopsp GetItem(object param)
        {
            string sql = $"select * from tb_shopsp";
            // the filter object becomes the WHERE
            return this.QueryModel(sql + Dapper.DbConnectionExtension.WhereSql(param), param);
        }

        public List<Tb_Shopsp> GetListByCondition(string condition)
        {
            // The condition text is appended verbatim after the fixed filters, so it has to start
            // with a connective such as AND. Each row also carries its category's path, mc and bm
            // as path, mc_spfl and bm_spfl.
            var sql = @"
            SELECT sp.*,sp.id, spfl.path,spfl.mc mc_spfl,spfl.bm bm_spfl
            FROM tb_shopsp sp
	            LEFT JOIN tb_spfl spfl ON sp.id_spfl = spfl.id
            WHERE sp.flag_delete=0
	            AND sp.flag_state=1 " + condition + @"
            ORDER BY sp.bm DESC";
            return this.QueryList<Tb_Shopsp>(sql).ToList();
        }

        /// <summary>
        /// The param object is turned into a string and used as id_spfl. Rows with flag_state '2'
        /// or '9' are left out, and so are rows whose id_sp differs from id_xtsp.
        /// </summary>
        public List<Tb_Shopsp> GetListByIdSpfl(object param)
        {
            return this.QueryList<Tb_Shopsp>(@"
            SELECT sp.*
            FROM tb_shopsp sp 
            WHERE sp.id_spfl=@id_spfl 
                AND sp.flag_delete=0 
                AND sp.flag_state not in ('2','9')
                AND sp.id_sp=sp.id_xtsp", new { id_spfl = Convert.ToString(param) }).ToList();
        }

        public int GetCount(object param = null)
        {
            return Count(param);
        }

        /// <summary>
        /// Hands the whole list to the base insert and returns its result.
        /// </summary>
        public long AddRang(List<Tb_Shopsp> list)
        {
            return this.Insert(list);
        }

        public bool Update(Tb_Shopsp model)
        {
            return base.UpdatePart(model);
        }
    }
}
