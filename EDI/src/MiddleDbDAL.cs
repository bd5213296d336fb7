/*
 * Writes to the middle database copy used for uploads. Each call opens its own connection to the
 * given path; AddRange inserts DataTable rows inside one transaction.
 */
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace EDI
{
    /// <summary>
    /// 中间数据库（上传用的 poslite.db 副本）的数据访问
    /// </summary>
    public class MiddleDbDAL
    {
        private readonly string connectionString;

        public MiddleDbDAL(string path)
        {
            connectionString = "Data Source=" + path;
        }

        /// <summary>
        /// 把 DataTable 的行按列名写入同名表，一个事务内完成，返回写入行数
        /// </summary>
        public int AddRange(string table, DataTable dataTable)
        {
            var columns = dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
            // Example: columns id and rq give "insert into t (id,rq) values (@p0,@p1)"; the target
            // table needs columns with these names.
            string sql = $"insert into {table} ({string.Join(",", columns)}) values ({string.Join(",", columns.Select((c, i) => "@p" + i))})";
            int count = 0;
            using (var conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                using (var tran = conn.BeginTransaction())
                using (var cmd = new SQLiteCommand(sql, conn, tran))
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        cmd.Parameters.Clear();
                        for (int i = 0; i < columns.Count; i++)
                        {
                            // Values are taken by column index, matching the @p index built above.
                            cmd.Parameters.AddWithValue("@p" + i, dr[i]);
                        }
                        count += cmd.ExecuteNonQuery();
                    }
                    // Commit happens only after every row is in; an exception skips it and no rows
                    // are kept.
                    tran.Commit();
                }
            }
            return count;
        }

        /// <summary>
        /// 执行 SQL，返回影响行数
        /// </summary>
        public int ExecuteSQL(string sql)
        {
            using (var conn = new SQLiteConnection(connectionString))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand(sql, conn))
                {
                    // Returns the affected-row count from ExecuteNonQuery.
                    return cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
