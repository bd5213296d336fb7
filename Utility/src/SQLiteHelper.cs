/*
 * Each call opens its own connection on the database file, runs one command and closes it, so no
 * connection or transaction spans calls. Queries and scalars pass errors to the caller, while
 * ExecuteNonQuery logs them and returns a code.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace Utility
{
    /// <summary>
    /// SQLite 数据库访问 on one database file (FrmSqlQuery, EDI's BillDbDAL).
    /// </summary>
    public class SQLiteHelper
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger("SYSLOG");
        private readonly string _connectionString;

        public SQLiteHelper(string dbFilePath)
        {
            // FailIfMissing makes a missing file an error on open, rather than creating an empty
            // database.
            _connectionString = new SQLiteConnectionStringBuilder { DataSource = dbFilePath, FailIfMissing = true }.ToString();
        }

        /// <summary>
        /// 查询 into a DataTable; errors are thrown.
        /// </summary>
        public DataTable ExecuteDataTable(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(_connectionString))
            using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd))
            {
                DataTable table = new DataTable();
                // Fill reads every row into memory before the connection is closed.
                adapter.Fill(table);
                return table;
            }
        }

        /// <summary>
        /// 执行 (one or more statements); the rows changed, or -2 on an error (logged).
        /// </summary>
        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            try
            {
                using (SQLiteConnection conn = new SQLiteConnection(_connectionString))
                using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // Logs the SQL text and the error message, not the parameter values.
                Log.Error("     " + sql + " " + ex.Message);
                // -2 lets callers tell a failure from a count of changed rows.
                return -2;
            }
        }

        /// <summary>
        /// 第一行第一列; errors are thrown.
        /// </summary>
        public object ExecuteScalar(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteConnection conn = new SQLiteConnection(_connectionString))
            using (SQLiteCommand cmd = CreateCommand(conn, sql, parameters))
            {
                // Returns null when there is no row, and DBNull when the first column is null.
                return cmd.ExecuteScalar();
            }
        }

        private static SQLiteCommand CreateCommand(SQLiteConnection conn, string sql, SQLiteParameter[] parameters)
        {
            // The connection is opened here, so the callers' using blocks close both the command
            // and the connection.
            conn.Open();
            SQLiteCommand cmd = new SQLiteCommand(sql, conn);
            // A null parameter array, passed explicitly, adds no parameters.
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }
    }
}
