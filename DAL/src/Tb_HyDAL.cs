/*
 * Reads tb_hy rows joined to tb_hyfl, which adds the category name mc_hyfl, and keeps only rows
 * with flag_delete 0 and flag_stop 0. Lookups go by exact keyword, by name fragment, by last four
 * phone digits, by id, or return the full list. Insert and partial update go straight to the base
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using Model;

namespace DAL
{
    public class Tb_HyDAL : BaseDAL<Tb_Hy>
    {
        public Tb_HyDAL(Model.Enums.FlagDbType type):base(type)
        {
        }
        /// <summary>
        /// 查询会员队列
        /// </summary>
        /// <param name="keyword">查询条件</param>
        public List<Baseinfo> Get(string keyword)
        {
            // The comma join with an on clause acts as an inner join, so a row without a matching
            // tb_hyfl id is dropped. The one keyword is compared exactly with phone, membercard
            // and wxmembercard, so several rows can match.
            string strSql = "select a.*,b.mc mc_hyfl from tb_hy a,tb_hyfl b on a.id_hyfl=b.id where a.flag_delete=0 and a.flag_stop=0 and (phone=@keyword or membercard=@keyword or wxmembercard=@keyword)";
            return this.QueryList<Model.Baseinfo>(strSql, new { keyword }).ToList();
        }
        /// <summary>
        /// 查询会员队列
        /// </summary>
        /// <param name="keyword">查询条件</param>
        public List<Baseinfo> GetForName(string keyword)
        {
            string strSql = "select a.*,b.mc mc_hyfl from tb_hy a,tb_hyfl b on a.id_hyfl=b.id where a.flag_delete=0 and a.flag_stop=0 and name like @keyword";
            // The keyword is wrapped in % on both sides. An empty or null keyword gives '%%',
            // which matches every row with a non-null name.
            return this.QueryList<Model.Baseinfo>(strSql, new { keyword = "%" + keyword + "%" }).ToList();
        }
        /// <summary>
        /// 查询会员队列
        /// </summary>
        /// <param name="keyword">查询条件</param>
        public List<Baseinfo> GetForLast(string keyword)
        {
            // substr(phone, length(phone)-3, 4) takes the last four characters; for example, a
            // phone ending 5678 matches keyword 5678. The keyword can also match membercard
            // exactly.
            string strSql = "select a.*,b.mc mc_hyfl from tb_hy a,tb_hyfl b on a.id_hyfl=b.id  where a.flag_delete=0 and a.flag_stop=0 and (substr(phone,length(phone)-4+1,4)=@keyword or membercard=@keyword)";
            return this.QueryList<Model.Baseinfo>(strSql, new { keyword }).ToList();
        }
        /// <summary>
        /// 查询会员队列
        /// </summary>
        public List<Baseinfo> GetList()
        {
            string strSql = "select a.*,b.mc mc_hyfl from tb_hy a,tb_hyfl b on a.id_hyfl=b.id where a.flag_delete=0 and a.flag_stop=0";
            return this.QueryList<Model.Baseinfo>(strSql).ToList();
        }
        /// <summary>
        /// 查看会员是否存在
        /// </summary>
        /// <param name="id_hy">会员编号</param>
        public Baseinfo GetItem(string id_hy)
        {
            string strSql = "select a.*,b.mc mc_hyfl from tb_hy a,tb_hyfl b on a.id_hyfl=b.id where a.flag_delete=0 and a.flag_stop=0 and a.id=@id_hy";
            // Returns null when the id is absent, the row is deleted or stopped, or its category
            // row is missing.
            return this.QueryList<Model.Baseinfo>(strSql, new { id_hy }).FirstOrDefault();
        }
        /// <summary>
        /// 增加会员
        /// </summary>
        /// <param name="member">会员实体</param>
        public int Add(Tb_Hy member)
        {
            return this.Insert(member);
        }
        /// <summary>
        /// 修改会员信息
        /// </summary>
        /// <param name="member">会员实体</param>
        public bool Update(Tb_Hy member)
        {
            return base.UpdatePart(member);
        }
    }
}
