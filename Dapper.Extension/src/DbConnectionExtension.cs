using Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Dapper
{
    /// <summary>
    /// IDbConnection 扩展（基于 Dapper）：表名为实体类型名的小写（Tb_Shopsp -> tb_shopsp）；
    /// where 对象的每个属性成为 "列=@列" 条件；Insert/Update 只写表中存在的列（每表读一次
    /// PRAGMA table_info 并缓存）；Update/Delete(model) 以 id 列为键。
    /// </summary>
    public static class DbConnectionExtension
    {
        /// <summary>
        /// The key is connection string plus "|" plus table name. Entries are never removed, so a
        /// column added to a table after its first read stays unseen for the rest of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, HashSet<string>> _columns = new ConcurrentDictionary<string, HashSet<string>>();

        private static string TableName<T>()
        {
            return typeof(T).Name.ToLower();
        }

        private static IEnumerable<string> PropertyNames(Type type)
        {
            // Only public, readable, non-indexed instance properties count, both for entity
            // columns and for where objects.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).Select(p => p.Name);
        }

        /// <summary>
        /// 实体中是表列的属性名
        /// </summary>
        private static List<string> Columns<T>(IDbConnection conn, IDbTransaction tran)
        {
            string table = TableName<T>();
            // The first call for a table queries the schema through the caller's connection and
            // transaction. Example: type Tb_Shopsp with properties id, mc and Extra, against table
            // tb_shopsp (id, mc), yields [id, mc] in property order.
            HashSet<string> columns = _columns.GetOrAdd(conn.ConnectionString + "|" + table, key => new HashSet<string>(
                conn.Query<string>("select name from pragma_table_info(@table)", new { table }, tran), StringComparer.OrdinalIgnoreCase));
            return PropertyNames(typeof(T)).Where(columns.Contains).ToList();
        }

        private static string InsertSql<T>(IDbConnection conn, IDbTransaction tran)
        {
            List<string> columns = Columns<T>(conn, tran);
            // Column names are double-quoted and each value is bound as @name from the model's
            // property of the same name.
            return $"insert into {TableName<T>()} ({string.Join(",", columns.Select(c => "\"" + c + "\""))}) values ({string.Join(",", columns.Select(c => "@" + c))})";
        }

        /// <summary>
        /// where 对象生成的条件：null 或无属性时为空串，否则 " where a=@a and b=@b"
        /// </summary>
        public static string WhereSql(object whereObj)
        {
            // Example: new { id_shop = "1", flag = 0 } gives ' where "id_shop"=@id_shop and
            // "flag"=@flag'; the leading space lets it follow the table name directly.
            List<string> names = whereObj == null ? new List<string>() : PropertyNames(whereObj.GetType()).ToList();
            return names.Count == 0 ? string.Empty : " where " + string.Join(" and ", names.Select(n => $"\"{n}\"=@{n}"));
        }

        /// <summary>
        /// 新增一行，返回影响行数
        /// </summary>
        public static int Insert<T>(this IDbConnection conn, T model, IDbTransaction tran = null, int? timeout = null)
        {
            return conn.Execute(InsertSql<T>(conn, tran), model, tran, timeout);
        }

        /// <summary>
        /// 批量新增：每 batchSize 行执行一次，全部在一个事务中（给定 tran 时用它），返回影响行数
        /// </summary>
        public static int BatchInsert<T>(this IDbConnection conn, IEnumerable<T> list, int batchSize, IDbTransaction tran = null, int? timeout = null)
        {
            // Materialised once so the batches below all page over the same list.
            List<T> rows = list.ToList();
            Func<IDbConnection, IDbTransaction, int> write = (c, t) =>
            {
                string sql = InsertSql<T>(c, t);
                int count = 0;
                // Example: 250 rows with batchSize 100 run three Execute calls, with 100, 100 and
                // 50 rows; Dapper runs the insert once per element of each batch.
                for (int i = 0; i < rows.Count; i += batchSize)
                {
                    count += c.Execute(sql, rows.Skip(i).Take(batchSize), t, timeout);
                }
                return count;
            };
            // With a caller's transaction, commit and rollback are left to the caller; otherwise
            // ExecTransaction commits all batches together or rolls back on the first exception.
            return tran != null ? write(conn, tran) : conn.ExecTransaction(write);
        }

        /// <summary>
        /// 按 id 更新实体中是表列的其余属性
        /// </summary>
        public static bool Update<T>(this IDbConnection conn, T model, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // id is left out of the set list because it is the key in the where clause.
            IEnumerable<string> sets = Columns<T>(conn, tran).Where(c => !c.Equals("id", StringComparison.OrdinalIgnoreCase)).Select(c => $"\"{c}\"=@{c}");
            // True when at least one row changed; an id with no row gives false.
            return conn.Execute($"update {TableName<T>()} set {string.Join(",", sets)} where id=@id", model, tran, commandTimeout) > 0;
        }

        /// <summary>
        /// 按 id 删除一行
        /// </summary>
        public static bool Delete<T>(this IDbConnection conn, T model, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // model must expose an id property for Dapper to bind @id.
            return conn.Execute($"delete from {TableName<T>()} where id=@id", model, tran, commandTimeout) > 0;
        }

        /// <summary>
        /// 删除表 T 的全部行
        /// </summary>
        public static bool Delete<T>(this IDbConnection conn, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // Returns false when the table was already empty.
            return conn.Execute($"delete from {TableName<T>()}", null, tran, commandTimeout) > 0;
        }

        /// <summary>
        /// 执行删除语句
        /// </summary>
        public static bool Delete(this IDbConnection conn, string sql, IDbTransaction tran = null, int? commandTimeout = null)
        {
            return conn.Execute(sql, null, tran, commandTimeout) > 0;
        }

        /// <summary>
        /// 执行查询语句，结果已全部读出
        /// </summary>
        public static IEnumerable<T> QueryList<T>(this IDbConnection conn, string sql, object param = null, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // Buffered, so the reader is closed before the caller sees the rows.
            return conn.Query<T>(sql, param, tran, true, commandTimeout);
        }

        /// <summary>
        /// select selectFields from T [where 对象条件] [order by orderStr]
        /// </summary>
        public static IEnumerable<T> QueryList<T>(this IDbConnection conn, object whereObj = null, string orderStr = null, string selectFields = "*", IDbTransaction tran = null, int? commandTimeout = null)
        {
            // whereObj supplies both the condition and its parameter values; orderStr is inserted
            // as it is.
            string sql = $"select {selectFields} from {TableName<T>()}{WhereSql(whereObj)}" + (string.IsNullOrEmpty(orderStr) ? string.Empty : " order by " + orderStr);
            return conn.Query<T>(sql, whereObj, tran, true, commandTimeout);
        }

        /// <summary>
        /// 分页：select pcp.ShowField from pcp.Sql [where 对象条件]，第 PageIndex 页（从 1 起）
        /// </summary>
        public static PageData<T> PageList<T>(this IDbConnection conn, PageParameters pcp, object param, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // The count and the page share the same from and where text, so Total counts every
            // matching row, not just this page.
            string from = $" from {pcp.Sql}{WhereSql(param)}";
            return new PageData<T>
            {
                Total = conn.ExecuteScalar<int>("select count(1)" + from, param, tran, commandTimeout),
                Data = conn.Query<T>($"select {pcp.ShowField}{from} limit {pcp.PageSize} offset {(pcp.PageIndex - 1) * pcp.PageSize}", param, tran, true, commandTimeout).ToList()
            };
        }

        /// <summary>
        /// 执行查询语句，返回第一行或 null
        /// </summary>
        public static T QueryModel<T>(this IDbConnection conn, string sql, object param = null, IDbTransaction tran = null, int? commandTimeout = null)
        {
            // Returns default(T) when no row comes back.
            return conn.QueryFirstOrDefault<T>(sql, param, tran, commandTimeout);
        }

        /// <summary>
        /// 表 T 中满足 where 对象条件的行数
        /// </summary>
        public static int Count<T>(this IDbConnection conn, object param = null, IDbTransaction tran = null, int? commandTimeout = null)
        {
            return conn.ExecuteScalar<int>($"select count(1) from {TableName<T>()}{WhereSql(param)}", param, tran, commandTimeout);
        }

        /// <summary>
        /// 执行计数语句
        /// </summary>
        public static int Count(this IDbConnection conn, string sql, object param = null, IDbTransaction tran = null, int? commandTimeout = null)
        {
            return conn.ExecuteScalar<int>(sql, param, tran, commandTimeout);
        }

        /// <summary>
        /// select sum(field) from T [where sqlWhere]；无行时为 default(TResult)
        /// </summary>
        public static TResult Sum<T, TResult>(this IDbConnection conn, string field, string sqlWhere, object param = null, IDbTransaction tran = null, int? commandTimeout = null)
        {
            string sql = $"select sum({field}) from {TableName<T>()}" + (string.IsNullOrEmpty(sqlWhere) ? string.Empty : " where " + sqlWhere);
            return conn.ExecuteScalar<TResult>(sql, param, tran, commandTimeout);
        }

        /// <summary>
        /// 在一个事务中执行：正常结束提交，异常回滚并抛出
        /// </summary>
        public static void ExecTransaction(this IDbConnection conn, Action<IDbConnection, IDbTransaction> action, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            // Wraps the action so the typed overload below handles commit and rollback.
            conn.ExecTransaction<bool>((c, t) => { action(c, t); return true; }, isolation);
        }

        /// <summary>
        /// 在一个事务中执行并返回结果：正常结束提交，异常回滚并抛出
        /// </summary>
        public static T ExecTransaction<T>(this IDbConnection conn, Func<IDbConnection, IDbTransaction, T> func, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            // Disposing the transaction at the end of using releases it on every path.
            using (IDbTransaction tran = conn.BeginTransaction(isolation))
            {
                try
                {
                    T result = func(conn, tran);
                    tran.Commit();
                    return result;
                }
                catch
                {
                    // Rolls back before rethrowing, so no partial work remains and the caller
                    // still gets the original exception.
                    tran.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// 在一个事务中执行：Success 时提交，否则回滚。异常时回滚并返回失败结果：异常带有
        /// BaseResult（BLL 的 ResultException.Result）时返回它，否则返回异常信息。
        /// </summary>
        public static BaseResult ExecTransaction(this IDbConnection conn, Func<IDbConnection, IDbTransaction, BaseResult> func, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            using (IDbTransaction tran = conn.BeginTransaction(isolation))
            {
                try
                {
                    BaseResult result = func(conn, tran);
                    // An unsuccessful result rolls back but is returned as it is, with no
                    // exception.
                    if (result.Success)
                    {
                        tran.Commit();
                    }
                    else
                    {
                        tran.Rollback();
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    tran.Rollback();
                    // Looks for a public property named Result on the exception's runtime type; if
                    // it holds a BaseResult, that object is returned marked as failed. A null
                    // result from func lands here too, as an exception.
                    BaseResult result = ex.GetType().GetProperty("Result")?.GetValue(ex) as BaseResult ?? new BaseResult();
                    result.Success = false;
                    // The exception text is used only when the result has no message yet.
                    if (result.Message.Count == 0)
                    {
                        result.Message.Add(ex.Message);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// 在一个事务中执行语句（可含多条），返回影响行数
        /// </summary>
        public static int ExecTransaction(this IDbConnection conn, string strSqls, object param = null)
        {
            return conn.ExecTransaction<int>((c, t) => c.Execute(strSqls, param, t));
        }
    }
}
