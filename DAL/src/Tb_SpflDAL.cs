/*
 * Queries product categories in tb_spfl. It returns the undeleted list sorted by sort_id and
 * nlast, one category by id, the categories tied to products with flag_czfs '1' or '2', and paged
 * results.
 */
using System.Collections.Generic;
using Model;
using System.Linq;
using Model.Enums;

namespace DAL
{
    public class Tb_SpflDAL : BaseDAL<Tb_Spfl>
    {
        public Tb_SpflDAL(FlagDbType type) : base(type) { }

        public List<Tb_Spfl> Get()
        {
            var sql = string.Format("select * from tb_spfl where flag_delete = 0 order by sort_id,nlast;");
            return this.QueryList<Tb_Spfl>(sql).ToList();
        }

        public Tb_Spfl GetById(string id)
        {
            var sql = string.Format("select * from tb_spfl where flag_delete = 0 and id=@id;");
            // Returns null when the id is missing or the row is marked deleted.
            return this.QueryList<Tb_Spfl>(sql, new { id }).FirstOrDefault();
        }

        public List<Tb_Spfl> GetListForCz()
        {
            // The inner query collects the paths of undeleted categories that hold such products.
            // charindex then keeps every category whose id text appears inside one of those paths,
            // so a category and the others named in its path each come back once, with flag_level
            // fixed to '0'.
            var sql = string.Format(@"select distinct t.path,t.id, t.id_father, t.mc, '0' as flag_level,t.bm
                            from tb_spfl t,
                            (
                                select distinct a.path from tb_spfl a, tb_shopsp b 
                                where a.id = b.id_spfl and a.flag_delete = 0 and b.flag_czfs in ('1', '2')
                            ) c
                            where charindex(t.id, c.path) > 0;");
            return this.QueryList<Tb_Spfl>(sql).ToList();
        }

        public PageData<Tb_Spfl> GetPage(PageParameters page, object param)
        {
            // Sets ShowField and Sql on the caller's page object before paging, so the passed
            // object is changed.
            page.ShowField = "*";
            page.Sql = "tb_spfl";
            return base.PageList<Tb_Spfl>(page, param);
        }
    }
}
