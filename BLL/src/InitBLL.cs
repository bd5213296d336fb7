/*
 * Downloads base data table by table and merges it into the local database. Init walks the
 * ts_project_receive rows in sort_id order, reports progress on the worker, and calls Download for
 * each table. Download sends the local max(nlast) to the back office. It then loads the returned
 * JSON rows into the im_from table, with ToValue converting each value. Finally it replaces the
 * matching update_table rows from im_from. A failure in one table is added to the result and the
 * loop goes on, so the remaining tables still download.
 */
using Dapper;
using DAL;
using Model;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// 登录后下载基础数据：按 ts_project_receive 的 sort_id 逐表从后台取回比本地 max(nlast) 新的行，
    /// 先写入 im_from（&lt;table&gt;_tmp），再按 im_filter 替换/插入 update_table，并在 worker 上报告进度。
    ///
    /// 后台接口（stubs/BackOffice 按此实现）：
    ///   POST {busin_url}/pos/DownloadData，表单字段：
    ///     id_masteruser, id_shop  当前商户、门店；
    ///     table_name              ts_project_receive.table_name，如 tb_shopsp；
    ///     nlast                   本地该表最大的 nlast（全部重下时为 0），只要 nlast 比它大的行；
    ///     sign                    SignUtil.SignRequest(以上字段, ticket)，由 DoPost 加上。
    ///   应答（Model.ServiceResult）：
    ///     {"State":"Done","Message":"","Data":[{"id":"...","nlast":1001,"flag_delete":0,...},...]}
    ///     Data 是该表属于此商户、门店（或 id_shop '0' 的通用行）且 nlast 更大的行，每行一个对象，
    ///     键为本地表的列名（多出的键被忽略，缺的列为 null）；后台删除的行以 flag_delete=1 发回；
    ///     日期写 "yyyy-MM-dd HH:mm:ss"。没有新行时 Data 为 []。其他 State 为失败，Message 为原因。
    /// </summary>
    public class InitBLL : BaseBLL
    {
        private const string DownloadDataUrl = "/pos/DownloadData";

        /// <summary>
        /// 下载基础数据
        /// </summary>
        /// <param name="worker">报告进度（10~100，UserState 为当前表的说明）</param>
        /// <param name="all">true 时不看本地 nlast，全部重新下载</param>
        public BaseResult Init(BackgroundWorker worker, bool all)
        {
            BaseResult result = new BaseResult { Success = true };
            // Tables are ordered by sort_id here, so sort_id fixes the download order whatever
            // order GetList returns.
            List<Ts_Project_Receive> tables = new Ts_Project_ReceiveDAL(dbType).GetList().OrderBy(t => t.sort_id).ToList();
            for (int i = 0; i < tables.Count; i++)
            {
                Ts_Project_Receive table = tables[i];
                // Integer progress from 10 to below 100: with 3 tables, 90*i is computed first,
                // giving 10, 40 and 70; 100 is only reported after the loop.
                worker.ReportProgress(10 + 90 * i / tables.Count, "正在下载" + table.table_mc);
                try
                {
                    // A non-empty message means the back office refused the table; null means it
                    // merged or had no new rows.
                    string message = Download(table, all);
                    if (!string.IsNullOrEmpty(message))
                    {
                        result.Success = false;
                        result.Message.Add(message);
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends only this table; the loop continues with the next one, and
                    // the user sees a short message while the log keeps the exception.
                    Log.Error(ex);
                    result.Success = false;
                    result.Message.Add($"{table.table_mc}({table.table_name})下载失败");
                }
            }
            Log.Info("     基础数据下载" + (result.Success ? "完成" : "未完成：" + string.Join("；", result.Message)));
            // 100 is reported even when some tables failed; the caller must check result.Success.
            worker.ReportProgress(100, "基础数据下载完成");
            return result;
        }

        /// <summary>
        /// 下载一张表并合并到本地，失败时返回原因
        /// </summary>
        private string Download(Ts_Project_Receive table, bool all)
        {
            // Stays 0 when all is true, so the back office returns every row of the table.
            long nlast = 0;
            if (!all)
            {
                Transaction((conn, tran) =>
                {
                    // The newest nlast is read from update_table, the real table, not from the
                    // _tmp copy, which is emptied after each merge.
                    nlast = Convert.ToInt64(conn.ExecuteScalar($"select ifnull(max(nlast),0) from {table.update_table}", null, tran));
                }, dbType);
            }
            var param = new Dictionary<string, string>()
            {
                { "id_masteruser", id_masteruser },
                { "id_shop", id_shop },
                { "table_name", table.table_name },
                { "nlast", nlast.ToString() }
            };
            ServiceResult serviceResult = DoPost(DownloadDataUrl, param);
            if (serviceResult.State != ServiceState.Done)
            {
                return $"{table.table_mc}({table.table_name})下载失败：{serviceResult.Message}";
            }
            // Data may already be a JArray; otherwise its text is parsed, and null becomes an
            // empty array.
            JArray rows = serviceResult.Data as JArray ?? JArray.Parse(serviceResult.Data == null ? "[]" : serviceResult.Data.ToString());
            Log.Info($"     {table.table_name} nlast>{nlast} 下载 {rows.Count} 行");
            // Nothing new: the table is left untouched and counts as success.
            if (rows.Count == 0)
            {
                return null;
            }

            Transaction((conn, tran) =>
            {
                // Column names of im_from, compared without case, so JSON keys match columns
                // whatever their case.
                var tmpColumns = new HashSet<string>(conn.Query<string>("select name from pragma_table_info(@name)", new { name = table.im_from }, tran), StringComparer.OrdinalIgnoreCase);
                // Emptied first so that only this download's rows take part in the merge below.
                conn.Execute($"delete from {table.im_from}", null, tran);
                foreach (JObject row in rows)
                {
                    var names = new List<string>();
                    var values = new DynamicParameters();
                    foreach (JProperty property in row.Properties())
                    {
                        // A key with no im_from column is dropped, and a second key that differs
                        // only in case is skipped, so each column is bound once.
                        string column = tmpColumns.FirstOrDefault(c => string.Equals(c, property.Name, StringComparison.OrdinalIgnoreCase));
                        if (column == null || names.Contains(column))
                        {
                            continue;
                        }
                        names.Add(column);
                        values.Add(column, ToValue(property.Value));
                    }
                    conn.Execute($"insert into {table.im_from} ({string.Join(",", names)}) values ({string.Join(",", names.Select(n => "@" + n))})", values, tran);
                }

                // im_column "*": the columns that the table and its _tmp copy share
                List<string> columns = table.im_column == "*"
                    ? conn.Query<string>("select name from pragma_table_info(@name)", new { name = table.update_table }, tran).Where(c => tmpColumns.Contains(c)).ToList()
                    : table.im_column.Split(',').Select(c => c.Trim()).ToList();
                // Example: im_column "*" with update_table (id,mc,nlast) and im_from
                // (id,mc,nlast,flag_delete) gives "id,mc,nlast".
                string columnList = string.Join(",", columns);
                // im_filter is a condition between update_table and im_from rows (e.g. matching
                // ids): every local row it matches is deleted before the new copies go in.
                conn.Execute($"delete from {table.update_table} where exists(select 1 from {table.im_from} where {table.im_filter})", null, tran);
                // All downloaded rows are inserted, including those sent with flag_delete=1, so
                // deletions arrive as flagged rows.
                conn.Execute($"insert into {table.update_table} ({columnList}) select {columnList} from {table.im_from}", null, tran);
                // Leaves the _tmp table empty after the merge.
                conn.Execute($"delete from {table.im_from}", null, tran);
            }, dbType);
            return null;
        }

        /// <summary>
        /// JSON 值转为写库的值：日期写成 yyyy-MM-dd HH:mm:ss，true/false 写成 1/0
        /// </summary>
        private static object ToValue(JToken token)
        {
            // Examples: true becomes 1, 12.5 becomes decimal 12.5, and an object or array is
            // stored as its compact JSON text.
            switch (token.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                case JTokenType.Date:
                    return token.Value<DateTime>().ToString("yyyy-MM-dd HH:mm:ss");
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<decimal>();
                case JTokenType.Boolean:
                    return token.Value<bool>() ? 1 : 0;
                case JTokenType.String:
                    return token.Value<string>();
                default:
                    return token.ToString(Newtonsoft.Json.Formatting.None);
            }
        }
    }
}
