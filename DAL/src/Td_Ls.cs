/*
 * Data access for the td_ls sale tables, the shift table and td_id_bill, which lists bills waiting
 * to be uploaded. Each class binds one model and a FlagDbType to the base data-access class and
 * wraps its query, count, insert and delete helpers. Raw SQL through Dapper is used where a query
 * spans tables. For an upload, heads whose id is listed in td_id_bill are read, then each head's
 * lines by id_bill, and Td_Id_BillDAL.Remove moves the id into td_id_billc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Model;
using Model.Enums;

namespace DAL
{
    public class Td_Ls_Jb_1DAL : BaseDAL<Td_Ls_Jb_1>
    {
        public Td_Ls_Jb_1DAL(FlagDbType type)
            : base(type)
        {

        }

        public Td_Ls_Jb_1 GetModel()
        {
            // Only shift rows with flag_jb = 0 are selected; which row comes back when several
            // match is left to QueryModel.
            string strSql = "select * from td_ls_jb_1 where flag_jb = 0";
            return this.QueryModel(strSql);
        }

        public void Add(Td_Ls_Jb_1 model)
        {
            this.Insert(model);
        }

    }

    public class Td_Ls_1DAL : BaseDAL<Td_Ls_1>
    {
        public Td_Ls_1DAL(FlagDbType type)
            : base(type)
        {

        }

        public int GetCount(object param)
        {
            return Count(param);
        }

        public List<Td_Ls_1> GetUploadHeadList()
        {
            // Heads come from both the live table and the td_ls_1c history table, but only if
            // their id is listed in td_id_bill. Union all keeps duplicates, so an id present in
            // both tables gives two entries.
            string strSql = @" select * from td_ls_1 a  where EXISTS(select 1 from td_id_bill b where a.id=b.id)
                            union all 
                            select * from td_ls_1c a  where EXISTS(select 1 from td_id_bill b where a.id=b.id)";
            return QueryList(strSql).ToList();
        }

        public List<Td_Ls_2> GetUploadBodyList(string id_bill)
        {
            // Both halves of the union bind the same @id_bill, so one bill's lines are gathered
            // from the live and history line tables.
            string strSql = @"select * from td_ls_2 where id_bill=@id_bill
                            union all
                            select * from td_ls_2c where id_bill=@id_bill";
            return QueryList<Td_Ls_2>(strSql, new { id_bill }).ToList();
        }
    }

    public class Td_Ls_Gd_2DAL : BaseDAL<Td_Ls_Gd_2>
    {
        public Td_Ls_Gd_2DAL(FlagDbType type)
            : base(type)
        {

        }

        //获取数据
        public List<Td_Ls_Gd_2> GetList(object param)
        {
            return QueryList<Td_Ls_Gd_2>(param).ToList();
        }

        public bool DeleteItem(string id_bill)
        {
            string strSql = "delete from td_ls_gd_2 where id_bill =@id_bill";
            int rows = 0;
            // rows is set inside the callback, so the result is true only when Execute reports at
            // least one deleted line.
            ExecTransaction((conn, tran) =>
            {
                rows = conn.Execute(strSql, new { id_bill }, tran);
            });
            return rows > 0;
        }

    }

    public class Td_Ls_Gd_1DAL : BaseDAL<Td_Ls_Gd_1>
    {
        public Td_Ls_Gd_1DAL(FlagDbType type)
            : base(type)
        {

        }

        //获取数据
        public List<Td_Ls_Gd_1> GetList(object param)
        {
            return QueryList<Td_Ls_Gd_1>(param).ToList();
        }

        public int GetCount(object param)
        {
            return Count(param);
        }

        public bool DeleteItem(Td_Ls_Gd_1 model)
        {
            return Delete(model);
        }


        public string GetMaxPaihao()
        {
            // string.Concat turns a null or DBNull scalar, such as max gives on an empty table,
            // into an empty string instead of null.
            return string.Concat(ExecuteScalar("select max(nalst) from td_ls_gd_1"));
        }

    }

    public class Td_Id_BillDAL : BaseDAL<Td_Id_Bill>
    {
        public Td_Id_BillDAL(FlagDbType type)
            : base(type)
        {

        }

        public int Add(Td_Id_Bill model)
        {
            return Insert(model);
        }

        /// <summary>
        /// 加入已上传单据
        /// </summary>
        /// <param name="id_bill"></param>
        /// <returns></returns>
        public bool Remove(string id_bill)
        {
            // The copy into td_id_billc must run before the delete, because the delete removes the
            // source row. The result is true when Execute reports any affected rows for the
            // two-statement batch.
            string strSql = "insert into td_id_billc(id,rq) select id, rq from td_id_bill where id =@id_bill;" +
                "delete from td_id_bill where id =@id_bill;";
            int rows = 0;
            ExecTransaction((conn, tran) =>
            {
                rows = conn.Execute(strSql, new { id_bill }, tran);
            });
            return rows > 0;

        }


        public int GetCount()
        {
            // Counts the bills still listed in td_id_bill and converts the scalar to int.
            return Convert.ToInt32(ExecuteScalar("select count(1) from td_id_bill"));
        }
    }
}
