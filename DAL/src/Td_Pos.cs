/*
 * Data access for POS bills: td_pos_1 heads, td_pos_2 lines, and td_pos_sk payments in the purge.
 * Td_Pos_1DAL reads the newest date, fetches, adds and partly updates a head, deletes one bill
 * with its lines, and purges history up to a cut-off date. The purge first collects ids in
 * td_id_tmp and skips any bill listed in ts_exception. Bills recorded through Ts_ExceptionDAL
 * therefore survive the purge until they are removed from that table.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Model;
using Model.Enums;

namespace DAL
{
    public class Td_Pos_2DAL : BaseDAL<Td_Pos_2>
    {
        public Td_Pos_2DAL(FlagDbType type)
            : base(type)
        {

        }

        public List<Td_Pos_2> GetList(object param)
        {
            // Filtering comes from the param object through the base query helper.
            return QueryList<Td_Pos_2>(param).ToList();
        }
    }

    public class Td_Pos_1DAL : BaseDAL<Td_Pos_1>
    {
        public Td_Pos_1DAL(FlagDbType type)
            : base(type)
        {

        }

        public object GetMaxDate()
        {
            // Sorting rq descending and taking one row yields the newest POS date.
            string strSql = "select rq from td_pos_1 order by rq desc limit 1";
            return ExecuteScalar(strSql);
        }

        /// <summary>
        /// 删除pos机历史记录
        /// </summary>
        /// <param name="datetime">截止日期</param>
        public void DeleteHistory(string datetime)
        {
            //开启事务，批量删除数据,
            ExecTransaction((conn, tran) =>
            {
                //清空记录表
                conn.Execute("delete from td_id_tmp");

                //插入需要删除的记录
                conn.Execute(@"insert into td_id_tmp (id) 
                            select id from td_pos_1 where rq <= @datetime 
                            and not exists(select * from ts_exception where ts_exception.id_bill=td_pos_1.id)", new { datetime });

                //删除主表记录
                conn.Execute(
                    @"delete from td_pos_1 where exists(select 1 from td_id_tmp where td_id_tmp.id=td_pos_1.id)");

                // 删除子表记录
                conn.Execute(@"delete from td_pos_2 where exists(select 1 from td_id_tmp where td_id_tmp.id=td_pos_2.id_bill)");

                //删除收款记录
                conn.Execute(@"delete from td_pos_sk where exists(select 1 from td_id_tmp where td_id_tmp.id=td_pos_sk.id_bill)");

                //清空记录表
                conn.Execute("delete from td_id_tmp");
            });
        }



        public Td_Pos_1 GetItem(object param)
        {
            // FirstOrDefault gives null when nothing matches, and only the first row when several
            // do.
            return QueryList<Td_Pos_1>(param).FirstOrDefault();
        }


        public int Add(Td_Pos_1 model)
        {
            return Insert(model);
        }

        public bool Update(Td_Pos_1 model)
        {
            // The boolean from UpdatePart is passed through unchanged.
            return UpdatePart(model);
        }

        /// <summary>
        /// 删除单据记录，
        /// </summary>
        /// <param name="id_bill"></param>
        /// <returns></returns>
        public bool DeleteBill(string id_bill)
        {
            // The head and its lines are deleted with the same transaction object. Lines are
            // matched by id_bill, so their removal does not depend on the head still existing.
            ExecTransaction((conn, tran) =>
            {
                //删除销售订单
                conn.Execute("delete from td_pos_1 where id=@id_bill", new { id_bill }, tran);

                //删除明细表
                conn.Execute("delete from td_pos_2 where id_bill=@id_bill", new { id_bill }, tran);

            });
            // Returns true no matter how many rows the two deletes removed.
            return true;

        }



    }
}
