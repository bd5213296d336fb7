/*
 * Stores ts_local rows keyed by bm, replacing any existing rows with the same bm inside a
 * ReadCommitted transaction, and reads them back by bm or all at once.
 */
using System.Collections.Generic;
using Model;
using Model.Enums;
using Dapper;
using System.Linq;
using System.Data;

namespace DAL
{
    public class Ts_LocalDAL : BaseDAL<Ts_Local>
    {
        public Ts_LocalDAL(FlagDbType type) : base(type) { }

        /// <summary>
        /// The delete and the insert run in one transaction, so afterwards bm holds just this row;
        /// the insert's result is returned.
        /// </summary>
        public int Add(Ts_Local model)
        {
            int res = 0;
            this.ExecTransaction((conn, tran) =>
            {
                var sql = "delete from ts_local where bm =@bm";
                conn.Execute(sql, new { bm = model.bm }, tran);
                res = conn.Insert<Ts_Local>(model, tran);
            }, IsolationLevel.ReadCommitted);
            return res;
        }

        /// <summary>
        /// All deletes run before the batch insert, which writes 500 rows per batch. List items
        /// that share a bm therefore all survive: two items with bm 'A' leave two 'A' rows.
        /// </summary>
        public int Add(List<Ts_Local> list)
        {
            int res = 0;
            this.ExecTransaction((conn, tran) =>
            {
                foreach (var item in list)
                {
                    var sql = "delete from ts_local where bm =@bm";
                    conn.Execute(sql, new { bm = item.bm }, tran);
                }
                res = conn.BatchInsert(list, 500, tran);
            }, IsolationLevel.ReadCommitted);
            return res;
        }

        public List<Ts_Local> Get()
        {
            var sql = string.Format("select * from ts_local");
            return this.QueryList<Ts_Local>(sql).ToList();
        }

        /// <summary>
        /// Gives null when no row has that bm.
        /// </summary>
        public Ts_Local GetItem(string bm)
        {
            var sql = string.Format("select * from ts_local where bm=@bm");
            return this.QueryList<Ts_Local>(sql, new { bm }).FirstOrDefault();
        }

        /// <summary>
        /// Deletes and inserts item by item, so a later item with a repeated bm replaces the
        /// earlier one. Only the last insert's result is returned, or 0 for an empty list.
        /// </summary>
        public long AddRang(List<Ts_Local> list)
        {
            long res = 0;
            this.ExecTransaction((conn, tran) =>
            {
                foreach (var item in list)
                {
                    conn.Execute("delete from ts_local where bm=@bm", new { bm = item.bm }, tran);
                    res = conn.Insert<Ts_Local>(item, tran);
                }
            }, IsolationLevel.ReadCommitted);
            return res;
        }
    }
}
