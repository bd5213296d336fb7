/*
 * Maintains the td_ls_1c sale history table: it reads its newest date, purges rows up to a cut-off
 * date with their lines and payments, sets paihao on a bill, and lists heads in a date range. The
 * purge uses td_id_tmp as a shared list of ids. Head ids are captured there before the heads are
 * deleted, so the line and payment tables can still be matched by id_bill afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Model;
using Model.Enums;

namespace DAL
{
    public class Td_Ls_1cDAL : BaseDAL<Td_Ls_1>
    {
        public Td_Ls_1cDAL(FlagDbType type)
            : base(type)
        {

        }

        public object GetMaxDate()
        {
            // Sorting rq descending and taking one row yields the newest history date.
            string strSql = "select rq from td_ls_1c order by rq desc limit 1";
            return ExecuteScalar(strSql);
        }

        /// <summary>
        /// 删除流水历史记录
        /// </summary>
        /// <param name="datetime">截止日期</param>
        public void DeleteHistory(string datetime)
        {
            //开启事务，批量删除数据
            ExecTransaction((conn, tran) =>
            {
                //清空记录表
                conn.Execute("delete from td_id_tmp");

                //插入需要删除的记录
                conn.Execute("insert into td_id_tmp (id) select id from td_ls_1c where rq <= @datetime", new { datetime });

                //删除主表记录
                conn.Execute(
                    @"delete from td_ls_1c where exists(select 1 from td_id_tmp where td_id_tmp.id=td_ls_1c.id)");

                // 删除子表记录
                conn.Execute(@"delete from td_ls_2c where exists(select 1 from td_id_tmp where td_id_tmp.id=td_ls_2c.id_bill)");

                //删除收款记录
                conn.Execute(@"delete from td_ls_skc where exists(select 1 from td_id_tmp where td_id_tmp.id=td_ls_skc.id_bill)");

                //清空记录表
                conn.Execute("delete from td_id_tmp");
            });
        }

        public void Update(string id, string paihao)
        {
            // The same paihao is written to the bill in both the history and live head tables; an
            // id present in only one of them changes only there.
            ExecTransaction((conn, tran) =>
            {
                conn.Execute("update td_ls_1c set paihao=@str where id=@id", new { str = paihao, id });
                conn.Execute("update td_ls_1 set paihao=@str where id=@id", new { str = paihao, id });
               
            });
        }

        /// <summary>
        /// 获取指定范围内的记录
        /// </summary>
        /// <param name="rq_b">开始日期</param>
        /// <param name="rq_e">截止日期</param>
        /// <returns></returns>
        public List<Td_Ls_1> GetList(string rq_b,string rq_e)
        {
            // Both bounds are inclusive and are compared as given against rq, so they must be in
            // the same form as the stored dates.
            string strSql = "select * from td_ls_1c where rq>=@rq_b and rq <=@rq_e";
            return QueryList(strSql, new { rq_b, rq_e }).ToList();
        }

    }
}
