/*
 * Reads and rewrites sale bill rows in one local SQLite file through a single SQLiteHelper that
 * every method uses. Three groups of tables take part: td_ls_1, td_ls_2 and td_ls_sk hold pending
 * headers, lines and payments; their _tmp copies hold a snapshot staged for one upload; and the c
 * tables (td_ls_1c, td_ls_2c, td_ls_skc) keep bills already sent. The upload path fills the tmp
 * tables from the pending ones, sums them for checks, then moves them into the c tables and
 * deletes pending rows that now exist there. The resend path reads the c tables by date range, and
 * other queries total a bill's payments and record which bills got a notice.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Utility;

namespace EDI
{
    /// <summary>
    /// 处理单据数据库的数据访问
    /// </summary>
    public class BillDbDAL
    {
        /// <summary>
        /// The path is the application base directory plus Data\yposbill.db, so every BillDbDAL
        /// instance a caller creates points at the same database file.
        /// </summary>
        SQLiteHelper helper = new SQLiteHelper(AppDomain.CurrentDomain.BaseDirectory + @"Data\yposbill.db");

        /// <summary>
        /// log4 net接口
        /// </summary>
        private static log4net.ILog Log = log4net.LogManager.GetLogger("EDILOG");

        #region 数据重传
        /// <summary>
        /// 获取原数据库td_skc表数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetSkcTable(string rq_b, string rq_e)
        {
            // The left join behaves like an inner join because the WHERE repeats the join
            // condition, so payment rows without a matching header are dropped. Both date bounds
            // are inclusive.
            string sql = @"
                    select td_ls_skc.* 
                    from td_ls_skc 
                    left join td_ls_1c 
                    on td_ls_1c.id = td_ls_skc.id_bill 
                    where td_ls_skc.id_bill=td_ls_1c.id 
                    and td_ls_1c.rq>=@rq_b 
                    and td_ls_1c.rq<=@rq_e";

            // A null bound is bound as an empty string, not as SQL NULL, so the comparison still
            // runs against text.
            return helper.ExecuteDataTable(sql,
                new SQLiteParameter("@rq_b", rq_b ?? string.Empty),
                new SQLiteParameter("@rq_e", rq_e ?? string.Empty));
        }

        /// <summary>
        /// 获取原数据库td_ls_1c表数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetLs1Table(string rq_b, string rq_e)
        {
            // Headers are filtered on their own rq, with both ends of the range included.
            string sql = @"
                    select * from td_ls_1c 
                    where td_ls_1c.rq>=@rq_b 
                    and td_ls_1c.rq<=@rq_e";
            return helper.ExecuteDataTable(sql,
                new SQLiteParameter("@rq_b", rq_b ?? string.Empty),
                new SQLiteParameter("@rq_e", rq_e ?? string.Empty));
        }

        /// <summary>
        /// 获取原数据库td_ls_2c表数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetLs2Table(string rq_b, string rq_e)
        {
            // Uses the same join-plus-WHERE pattern as GetSkcTable, so only lines whose header is
            // in the range are returned.
            string sql = @"
                    select td_ls_2c.* 
                    from td_ls_2c left join td_ls_1c 
                    on td_ls_1c.id = td_ls_2c.id_bill 
                    where td_ls_2c.id_bill=td_ls_1c.id 
                    and td_ls_1c.rq>=@rq_b 
                    and td_ls_1c.rq<=@rq_e";
            return helper.ExecuteDataTable(sql,
                new SQLiteParameter("@rq_b", rq_b ?? string.Empty),
                new SQLiteParameter("@rq_e", rq_e ?? string.Empty));
        }
        #endregion

        /// <summary>
        /// 获取单据收款汇总
        /// </summary>
        /// <returns></returns>
        public DataTable GetVTdLsSk(string id_bill)
        {
            // UNION ALL keeps both groupings, so an id_pay present in both td_ls_sk and td_ls_skc
            // yields two rows, not one summed row. ifnull turns NULL amounts into 0 before
            // summing. flag_type comes back empty so the caller can fill it in per row.
            string sql = @"SELECT SUM(ifnull(a.je,0)) je_czk,'' flag_type,a.id_pay id_pay
                            FROM td_ls_sk a
                            WHERE a.id_bill = @id_bill GROUP BY a.id_pay
                            UNION ALL
                            SELECT SUM(ifnull(a.je,0)) je_czk,'' flag_type,a.id_pay id_pay
                            FROM td_ls_skc a
                            WHERE a.id_bill = @id_bill GROUP BY a.id_pay";
            return helper.ExecuteDataTable(sql, new SQLiteParameter("@id_bill", id_bill ?? string.Empty));
        }
        /// <summary>
        /// 发送微信通知表
        /// </summary>
        /// <returns></returns>
        public int AddSendWxMessage(string id)
        {
            // There is no column list, so the insert only succeeds while td_sendwxmessage has
            // exactly one column.
            string sql = "insert into td_sendwxmessage values(@id)";
            return helper.ExecuteNonQuery(sql, new SQLiteParameter("@id", id ?? string.Empty));
        }
        /// <summary>
        /// 查询单据
        /// </summary>
        /// <returns></returns>
        public DataTable GetHyXf(string rq_b, string rq_e)
        {
            // UNION (not UNION ALL) drops rows that are identical in every column, and it needs
            // td_ls_1 and td_ls_1c to have the same column count. The NOT EXISTS filter leaves out
            // bills whose id is already in td_sendwxmessage; this is what keeps a bill from being
            // notified twice. The empty name column is a slot the caller fills in.
            string sql = @"select a.id, a.id_hy id_hy, a.je_ys, a.jf_yd_mxtotal,'' name from (select * from td_ls_1 union select * from td_ls_1c) a where  a.rq  >= @rq_b and a.rq <= @rq_e and not exists (select 1 from td_sendwxmessage b where a.id = b.id)";
            return helper.ExecuteDataTable(sql,
                new SQLiteParameter("@rq_b", rq_b ?? string.Empty),
                new SQLiteParameter("@rq_e", rq_e ?? string.Empty));
        }
        #region 业务数据上传

        /// <summary>
        /// 获取数据记录数
        /// </summary>
        /// <returns></returns>
        public int GetLs1Count(string datetime)
        {
            // Send uses a count above zero as the sign that there is something to upload. It
            // passes the same cutoff string it later gives to AddLs1Tmp, so both see the same
            // rows.
            string sql = "select count(1) from td_ls_1 where rq <= @datetime";
            Log.Debug($"     {sql}");
            return Convert.ToInt32(helper.ExecuteScalar(sql, new SQLiteParameter("@datetime", datetime ?? string.Empty)));
        }

        /// <summary>
        /// 删除临时表数据
        /// </summary>
        /// <returns></returns>
        public int DeleteDataTmp()
        {
            // All three statements go in one call. Clearing the tables first keeps rows from an
            // earlier staging pass out of this upload. Send treats a return of -2 as failure.
            string sql = "delete from td_ls_sk_tmp;" +
                "delete from td_ls_2_tmp;" +
                "delete from td_ls_1_tmp;";
            Log.Debug("     清空临时表数据 " + sql);
            return helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 补录指定版本的异常单据
        /// </summary>
        public void AddExceptionBill()
        {
            // Copies headers, lines and payments of bills tagged with one fixed softversion from
            // the td_pos_* tables into the c tables. It then deletes c headers and lines that have
            // no payment row in td_ls_skc, and does the same for pending td_ls_1 and td_ls_2
            // against td_ls_sk.
            string sql = $@"insert into td_ls_1c(dh,id,id_shop, rq, id_bill_origin, zk,id_lszd,id_lsjb,id_hy, je_yhzd, je_ys, je_ss, je_zh, id_user, je_yh_mxtotal, je_yh_total,je_mxtotal,je_ys_mxtotal,bm_djlx,bm_djlx_origin,bz,jf_sp_mxtotal,jf_yd_mxtotal,paihao,flag_type,je_cl,id_jbr,softversion,rq_create)
			select dh,id,id_shop, rq, id_bill_origin, zk,id_lszd,id_lsjb,id_hy, je_yhzd, je_ys, je_ss, je_zh, id_user, je_yh_mxtotal, je_yh_total, je_mxtotal,je_ys_mxtotal,bm_djlx,bm_djlx_origin,bz,jf_sp_mxtotal,jf_yd_mxtotal,paihao,flag_type,je_cl,id_jbr,softversion,rq_create
			from td_pos_1 where softversion='N2023091317';
insert into td_ls_2c(id_shop, id,id_bill,xh, id_shopsp,id_sp,sl,dj,dj_ls,dj_hy,zk,je, je_zk,je_yh,je_yh_total, je_yh_fp, je_ys, jf_sp,jf_yd,bz,dw,sl_cx,  
			id_billcx, rulename_cx, je_yh_cx, sl_cx_zsz, id_billcx_zsz, je_yh_cx_zsz, rulename_cx_zsz,dj_tj,rq_create)			
			select id_shop, id,id_bill,xh, id_shopsp,id_sp,sl,dj,dj_ls,dj_hy,zk,je, je_zk,je_yh, je_yh_total,je_yh_fp, je_ys,jf_sp,jf_yd, bz, dw, sl_cx,  
			id_billcx,rulename_cx, je_yh_cx, sl_cx_zsz,id_billcx_zsz,je_yh_cx_zsz,rulename_cx_zsz, dj_tj,rq_create
			from td_pos_2 where id_bill in(select id from td_pos_1 where softversion='N2023091317');
insert into td_ls_skc(id_shop, id,id_bill,xh, id_pay,je, flag_sk,id_hy,membercard,je_ye,dh_pay,id_yhq,bm_yhq,rq_create)
			select id_shop, id,id_bill,xh,id_pay,je,flag_sk,id_hy,membercard,je_ye,dh_pay,id_yhq,bm_yhq,rq_create
			from td_pos_sk where id_bill in(select id from td_pos_1 where softversion='N2023091317');
delete from td_ls_1c where not exists (select id_bill from td_ls_skc where td_ls_skc.id_bill =td_ls_1c.id);
delete from td_ls_2c where not exists (select id_bill from td_ls_skc where td_ls_skc.id_bill =td_ls_2c.id_bill);

delete from td_ls_1 where not exists (select id_bill from td_ls_sk where td_ls_sk.id_bill =td_ls_1.id);
delete from td_ls_2 where not exists (select id_bill from td_ls_sk where td_ls_sk.id_bill =td_ls_2.id_bill);
			";
            // The result is discarded. Any exception goes to the caller, which in ResendBLL
            // swallows it.
            helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 插入临时数据到临时表
        /// </summary>
        /// <returns></returns>
        public int AddLs1Tmp(string datetime)
        {
            // Staging starts from headers. The <= comparison includes a header stamped exactly at
            // the cutoff. Send treats a result of 0 or less as failure.
            string sql = " insert into td_ls_1_tmp select * from td_ls_1 where td_ls_1.rq <= @datetime;";
            Log.Debug($"     插入数据到临时表 {sql}");
            return helper.ExecuteNonQuery(sql, new SQLiteParameter("@datetime", datetime ?? string.Empty));
        }

        /// <summary>
        /// 插入临时数据到临时表
        /// </summary>
        /// <returns></returns>
        public int AddSkTmp()
        {
            // Payments are chosen by joining to td_ls_1_tmp, so this must run after AddLs1Tmp.
            // Payments of headers past the cutoff are never staged.
            string sql = $"insert into td_ls_sk_tmp select td_ls_sk.* from td_ls_sk,td_ls_1_tmp where td_ls_sk.id_bill=td_ls_1_tmp.id;";
            Log.Debug($"     插入数据到临时表 {sql}");
            return helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 插入临时数据到临时表
        /// </summary>
        /// <returns></returns>
        public int AddLs2Tmp()
        {
            // Lines are staged by the same join on td_ls_1_tmp, so this also depends on AddLs1Tmp
            // having run first.
            string sql = $"insert into td_ls_2_tmp select td_ls_2.* from td_ls_2,td_ls_1_tmp where td_ls_2.id_bill=td_ls_1_tmp.id;";
            Log.Debug($"     插入数据到临时表 {sql}");
            return helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 获取数据紧要内求和
        /// </summary>
        /// <returns></returns>
        public DataTable GetLs1TmpTotal()
        {
            // The two result columns have no names and are read by position: [0] is the je_mxtotal
            // total and [1] is the je_ys total. Over an empty table SUM gives NULL.
            string sql = $"select sum(je_mxtotal), sum(je_ys) from td_ls_1_tmp;";
            return helper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 获取数据紧要内求和
        /// </summary>
        /// <returns></returns>
        public DataTable GetLs2TmpTotal()
        {
            // Send compares this total of line amounts with the header je_mxtotal total.
            string sql = $"select sum(je) from td_ls_2_tmp;";
            return helper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 获取数据紧要内求和
        /// </summary>
        /// <returns></returns>
        public DataTable GetSkTmpTotal()
        {
            // Send compares this total of payment amounts with the header je_ys total.
            string sql = $"select sum(je) from td_ls_sk_tmp;";
            return helper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 获取临时表数据
        /// </summary>
        /// <returns></returns>
        public DataTable GetTmpDataTable(string table_name)
        {
            // The caller passes a base table name such as td_ls_1, and the _tmp suffix is added
            // here.
            string sql = $"select * from {table_name}_tmp";
            return helper.ExecuteDataTable(sql);
        }

        /// <summary>
        /// 插入数据后删除临时表数据
        /// </summary>
        /// <returns></returns>
        public int DeleteAddTmpTable()
        {
            // In each pair, c rows sharing an id with a staged row are deleted before the staged
            // rows are inserted. This means sending a bill again replaces its c rows instead of
            // duplicating them. The insert ... select * needs the tmp and c tables to have the
            // same column layout.
            string delete_ls_sk = "delete from td_ls_skc where exists(select * from td_ls_sk_tmp where td_ls_sk_tmp.id=td_ls_skc.id);";
            string insert_ls_sk = "insert into td_ls_skc select * from td_ls_sk_tmp;";

            string delete_ls_2 = "delete from td_ls_2c where exists(select * from td_ls_2_tmp  where  td_ls_2_tmp.id=td_ls_2c.id);";
            string insert_ls_2 = "insert into td_ls_2c select * from  td_ls_2_tmp;";

            string delete_ls_1 = "delete from td_ls_1c where exists(select * from td_ls_1_tmp  where  td_ls_1_tmp.id=td_ls_1c.id);";
            string insert_ls_1 = "insert into td_ls_1c select * from  td_ls_1_tmp;";

            // The six statements run as one batch, in the order payments, lines, headers. Send
            // requires a positive result before it deletes pending rows.
            return helper.ExecuteNonQuery(delete_ls_sk + insert_ls_sk + delete_ls_2 + insert_ls_2 + delete_ls_1 + insert_ls_1);
        }

        /// <summary>
        /// Deletes pending headers whose id now exists in td_ls_1c. It matches against the whole c
        /// table, not only this upload's tmp rows. Send calls it only after DeleteAddTmpTable
        /// succeeds.
        /// </summary>
        public int DeleteLs1ExistsTmp()
        {
            string sql = $"delete from td_ls_1 where exists(select 1 from td_ls_1c where td_ls_1c.id = td_ls_1.id);";
            return helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Same rule for lines, matched on the line row id.
        /// </summary>
        public int DeleteLs2ExistsTmp()
        {
            string sql = $"delete from td_ls_2 where exists(select 1 from td_ls_2c where td_ls_2c.id = td_ls_2.id);";
            return helper.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Same rule for payments, matched on the payment row id.
        /// </summary>
        public int DeleteSkExistsTmp()
        {
            string sql = $"delete from td_ls_sk where exists(select 1 from td_ls_skc where td_ls_skc.id = td_ls_sk.id);";
            return helper.ExecuteNonQuery(sql);
        }
        #endregion
    }
}
