/*
 * Data access for system tables: exception bills, keys, print templates and configs, and two
 * parameter tables. Most members forward to the base class's insert, update, delete and query
 * helpers. Raw SQL is used where a key row is replaced, exceptions are deleted by bill id, or a
 * config is joined to its template name. Bills listed in ts_exception are skipped by the POS
 * history purge in Td_Pos_1DAL.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Model;

namespace DAL
{
    public class Ts_ExceptionDAL : BaseDAL<Ts_Exception>
    {
        public Ts_ExceptionDAL(Model.Enums.FlagDbType type)
            : base(type)
        {
 
        }

        public int Add(Ts_Exception model)
        {
            return Insert(model);
        }

        public List<Ts_Exception> Get()
        {
            return QueryList<Ts_Exception>().ToList();
        }

        public bool Delete(string id_bill)
        {
            string strSql = "delete from ts_exception where id_bill=@id_bill";
            int rows = 0;
            // rows is set inside the callback, so the result is true only when at least one
            // exception row for the bill was deleted.
            ExecTransaction((conn, tran) =>
            {
                rows = conn.Execute(strSql, new { id_bill }, tran);
            });
            return rows > 0;
        }

    }

    public class Ts_KeyDAL : BaseDAL<Ts_Key>
    {
        public Ts_KeyDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public int Save(Ts_Key model)
        {
            int res = 0;
            // The delete by model.id and the insert share one transaction. A second Save with the
            // same id therefore replaces the earlier row instead of adding another.
            ExecTransaction((conn, tran) =>
            {
                //删除指针
                string strSql = "delete from ts_key where id =@id";
                conn.Execute(strSql, new { id = model.id }, tran);

                //插入指针
                res = conn.Insert(model, tran);
            });
            // res holds whatever conn.Insert returned inside the callback, and stays 0 if it was
            // never assigned.
            return res;
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <returns></returns>
        public List<Ts_Key> Get()
        {
            string strSql = string.Format("select * from ts_key");
            return QueryList<Ts_Key>(strSql).ToList();
        }
    }

    public class Ts_Print_TemplateDAL : BaseDAL<Ts_Print_Template>
    {
        public Ts_Print_TemplateDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        public int Update(Ts_Print_Template model)
        {
            // Maps true from UpdatePart to 1 and false to 0.
            return UpdatePart(model) ? 1 : 0;
        }

        public List<Ts_Print_Template> Get(object param)
        {
            return QueryList<Ts_Print_Template>(param).ToList();
        }
    }

    public class Ts_Print_ConfigDAL : BaseDAL<Ts_Print_Config>
    {
        public Ts_Print_ConfigDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        public int Add(Ts_Print_Config model)
        {
            return Insert(model);
        }

        public bool Update(Ts_Print_Config model)
        {
            return UpdatePart(model);
        }

        public List<Ts_Print_Config_Query> GetList()
        {
            // The left join keeps configs whose id_template has no matching template; for those,
            // mc_template is null.
            string strSql = string.Format(@"select a.*,b.name as mc_template from ts_print_config a left join ts_print_template b on a.id_template = b.id");
            return QueryList<Ts_Print_Config_Query>(strSql).ToList();
        }

        public bool DeleteItem(Ts_Print_Config model)
        {

            return Delete(model);
        }
    }

    public class Ts_Parm_TerraceDAL : BaseDAL<Ts_Parm_Terrace>
    {
        public Ts_Parm_TerraceDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        public List<Ts_Parm_Terrace> Get()
        {
            // Returns every Ts_Parm_Terrace row, since the base query is called without a filter.
            return QueryList<Ts_Parm_Terrace>().ToList();
        }
    }

    public class Ts_ParmDAL : BaseDAL<Ts_Parm>
    {
        public Ts_ParmDAL(Model.Enums.FlagDbType type)
            : base(type)
        {

        }

        public int Add(Ts_Parm model)
        {
            return Insert(model);
        }

        public List<Ts_Parm> Get()
        {
            string strSql = string.Format("select * from ts_parm");
            // Returns every row of ts_parm, with no filter.
            return QueryList<Ts_Parm>(strSql).ToList();
        }
    }

}
