/*
 * Maps a database kind to one of several local SQLite files, opens a fresh connection for each
 * call, and passes CRUD, query, paging, aggregate and transaction requests to connection extension
 * methods. Each operation calls GetConnection inside a using block, so the connection lives only
 * for that call and anything returned must be complete before it is disposed. GetConnection calls
 * SqlServerFunctions.Register, resolves the file path through properties that throw when the file
 * is absent, and replaces open failures with its own message. Subclasses such as AuthenDAL choose
 * the database kind in the constructor and call the protected helpers with SQL text and anonymous
 * parameter objects.
 */
using Dapper;
using Model;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.IO;

namespace DAL
{
    /// <summary>
    /// 基础类 所有的DAL层都需要集成这个
    /// </summary>
    public class BaseDAL<TModel> where TModel : class, new()
    {
        #region 数据库连接
        /// <summary>
        /// Every operation opens its own connection from this type and disposes it, so no
        /// connection is shared between calls. commandTimeout is in seconds.
        /// </summary>
        public BaseDAL(Model.Enums.FlagDbType type, string connection = null, int commandTimeout = 300)
        {
            _dbType = type;
            _commandTimeout = commandTimeout;
            _connection = connection;
        }

        private readonly Model.Enums.FlagDbType _dbType;
        /// <summary>
        /// The initializer is overwritten by the constructor, so passing no connection argument
        /// leaves this null rather than empty.
        /// </summary>
        private readonly string _connection = string.Empty;
        /// <summary>
        /// Passed to the CRUD, query, paging and aggregate helpers; the transaction overloads,
        /// VACUUM and the DataTable methods do not pass it.
        /// </summary>
        private readonly int _commandTimeout;
        /// <summary>
        /// All database paths are built under this directory, for example base\Data\yposmain.db.
        /// </summary>
        private readonly string _baseDirectory = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// The path is rebuilt and the file rechecked on every access; the static field only holds
        /// the last value.
        /// </summary>
        private static string _yposmain = null;
        /// <summary>
        /// Checking the file before any connection is built means a missing database surfaces as
        /// this message, instead of SQLite quietly creating an empty file on open.
        /// </summary>
        private string yposmain
        {
            get
            {
                // Path.Combine adds a separator only when the base directory lacks a trailing one,
                // so both forms give the same base\Data\yposmain.db.
                _yposmain = Path.Combine(_baseDirectory, "Data\\yposmain.db");
                if (!File.Exists(_yposmain))
                {
                    throw new Exception("未找到数据库，请重新安装");
                }
                return _yposmain;
            }
        }

        private static string _yposbill = null;
        /// <summary>
        /// Same rule as yposmain, for the order database file yposbill.db.
        /// </summary>
        private string yposbill
        {
            get
            {
                _yposbill = Path.Combine(_baseDirectory, "Data\\yposbill.db");
                if (!File.Exists(_yposbill))
                {
                    throw new Exception("未找到数据库，请重新安装");
                }
                return _yposbill;
            }
        }

        /// <summary>
        /// Unlike the other two, the path is computed once per process, but the file is still
        /// checked on every access.
        /// </summary>
        private static string _sqlitebase = null;
        private string sqlitebase
        {
            get
            {
                // Two threads racing through this check both compute the same string, so either
                // write leaves the same value.
                if (_sqlitebase == null)
                {
                    _sqlitebase = Path.Combine(_baseDirectory, "Data\\poslite.db");
                }

                if (!File.Exists(_sqlitebase))
                {
                    throw new Exception("未找到数据库，请重新安装");
                }
                return _sqlitebase;
            }
        }

        

        /// <summary>
        /// 打开连接
        /// </summary>
        private IDbConnection GetConnection()
        {

            // An enum value outside these four cases leaves conn null and the State check below
            // throws a NullReferenceException.
            IDbConnection conn = null;
            // Runs on every connection request, before the switch, so it happens even when a path
            // property then throws.
            SqlServerFunctions.Register();
            // 公共库 maps to yposmain.db, 订单库 to yposbill.db, 临时库 to Data\Temp\poslite.db and 数据库 to
            // Data\poslite.db.
            switch (_dbType)
            {
                case Model.Enums.FlagDbType.公共库:
                    conn = new SQLiteConnection("Data Source=" + this.yposmain + ";Initial Catalog=sqlite;");
                    break;
                case Model.Enums.FlagDbType.订单库:
                    conn = new SQLiteConnection("Data Source=" + this.yposbill + ";Initial Catalog=sqlite;");
                    break;
                // The temporary database is not checked for existence; SQLite creates an empty
                // file if it is absent.
                case Model.Enums.FlagDbType.临时库:
                    conn = new SQLiteConnection("Data Source=" + Path.Combine(_baseDirectory, "Data\\Temp\\poslite.db") + ";Initial Catalog=sqlite;");
                    break;
                case Model.Enums.FlagDbType.数据库:
                    conn = new SQLiteConnection("Data Source=" + this.sqlitebase + ";Initial Catalog=sqlite;");
                    break;
            }

            // A connection built just above is always Closed, so Open runs on every call.
            if (conn.State == ConnectionState.Closed)
            {
                // The driver's own error is replaced, so the cause of an open failure is not kept.
                try
                {
                    conn.Open();
                }
                catch
                {
                    throw new Exception("数据库异常，未能打开数据库");
                }
            }
            // The caller owns the open connection; every helper below wraps it in using so it is
            // disposed when the call ends.
            return conn;
        }
        #endregion

        #region 基础查询语句 包含增删改查
        /// <summary>
        /// Each helper opens and disposes its own connection, so two helper calls never share a
        /// transaction; use ExecTransaction when several writes must commit together.
        /// </summary>
        protected virtual int Insert(TModel model)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Insert<TModel>(model, timeout: _commandTimeout);
            }
        }

        protected virtual long Insert(IEnumerable<TModel> list)
        {
            using (IDbConnection conn = GetConnection())
            {
                // Rows are sent in batches of 200; the result is the total rows written.
                return conn.BatchInsert<TModel>(list, 200, timeout: _commandTimeout);
            }
        }

        protected virtual bool UpdatePart(TModel model)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Update(model, commandTimeout: _commandTimeout);
            }
        }

        protected virtual bool Delete(TModel model)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Delete(model, commandTimeout: _commandTimeout);
            }
        }

        protected virtual bool Delete<T>()
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Delete<T>(commandTimeout: _commandTimeout);
            }
        }

        protected virtual bool Delete(string sql)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Delete(sql, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// The connection is disposed on return, so the result must already be materialised by the
        /// helper; callers here still call ToList.
        /// </summary>
        protected virtual IEnumerable<T> QueryList<T>(string sql, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.QueryList<T>(sql, param, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// A string first argument binds to the (string sql, object param) overload instead,
        /// because string is a better match than object; QueryList&lt;T&gt;("select ...") therefore
        /// runs raw SQL.
        /// </summary>
        protected virtual IEnumerable<T> QueryList<T>(object whereObj = null, string orderStr = null, string selectFields = "*")
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.QueryList<T>(whereObj, orderStr, selectFields, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// Unlike QueryList, T must be a class with a parameterless constructor, and null is passed
        /// for the helper's third argument.
        /// </summary>
        protected virtual PageData<T> PageList<T>(PageParameters pcp, object param) where T : class, new()
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.PageList<T>(pcp, param, null, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// Forwards to QueryList&lt;TModel&gt;, so the result uses the same connection-per-call
        /// rules as the generic form.
        /// </summary>
        protected virtual IEnumerable<TModel> QueryList(string sql, object param = null)
        {
            return this.QueryList<TModel>(sql, param);
        }

        protected virtual TModel QueryModel(string sql, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.QueryModel<TModel>(sql, param, commandTimeout: _commandTimeout);
            }
        }

        protected virtual object ExecuteScalar(string sql, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                // The raw scalar is returned; callers convert it to a string or integer.
                return conn.ExecuteScalar(sql, param, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// Counts rows of TModel's mapping filtered by the param object; a string first argument
        /// selects the raw-SQL overload below instead.
        /// </summary>
        protected virtual int Count(object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Count<TModel>(param, commandTimeout: _commandTimeout);
            }
        }

        protected virtual int Count(string sql, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Count(sql, param, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// Aggregates field over TModel's mapping, restricted by sqlWhere with param supplying its
        /// values; TResult is the type the sum is returned as.
        /// </summary>
        protected virtual TResult Sum<TResult>(string field, string sqlWhere, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.Sum<TModel, TResult>(field, sqlWhere, param, null, commandTimeout: _commandTimeout);
            }
        }

        /// <summary>
        /// The connection is disposed as soon as action returns, so action must not keep conn or
        /// the transaction for later use; isolation defaults to ReadCommitted.
        /// </summary>
        public virtual void ExecTransaction(Action<IDbConnection, IDbTransaction> action, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            using (IDbConnection conn = GetConnection())
            {
                conn.ExecTransaction(action, isolation);
            }
        }

        public virtual T ExecTransaction<T>(Func<IDbConnection, IDbTransaction, T> func, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.ExecTransaction<T>(func, isolation);
            }
        }

        /// <summary>
        /// A lambda returning BaseResult picks this overload over the generic one, because C#
        /// prefers the non-generic method when both fit equally.
        /// </summary>
        public virtual BaseResult ExecTransaction(Func<IDbConnection, IDbTransaction, BaseResult> func, IsolationLevel isolation = IsolationLevel.ReadCommitted)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.ExecTransaction(func, isolation);
            }
        }

        /// <summary>
        /// strSqls runs inside one transaction on a single connection.
        /// </summary>
        protected virtual int ExecTransaction(string strSqls, object param = null)
        {
            using (IDbConnection conn = GetConnection())
            {
                return conn.ExecTransaction(strSqls, param);
            }
        }

        #endregion

        /// <summary>
        /// 清理垃圾
        /// </summary>
        protected virtual int VACUUM()
        {
            // VACUUM rebuilds the whole file and cannot run inside an open transaction.
            using (IDbConnection conn = GetConnection())
            {
                // The cast matches every case GetConnection builds, all of which are SQLite
                // connections.
                SQLiteCommand cmd = new SQLiteCommand()
                {
                    Connection = conn as SQLiteConnection,
                    CommandText = "VACUUM"
                };
                return cmd.ExecuteNonQuery();
            }
        }

        #region Command查询

        protected virtual DataTable ExecuTableSQLLite(string commandText, object param = null, CommandType commandType = CommandType.Text)
        {
            DataTable dataTable = new DataTable();
            using (IDbConnection conn = GetConnection())
            {
                // Only a List<SQLiteParameter> is used; any other param type, such as an anonymous
                // object or an array, becomes null and the command runs with no parameters.
                List<SQLiteParameter> ls_parameters = param as List<SQLiteParameter>;
                SQLiteCommand cmd = new SQLiteCommand(commandText, conn as SQLiteConnection) { CommandType = commandType };

                if (ls_parameters != null && ls_parameters.Count > 0)
                {
                    cmd.Parameters.AddRange(ls_parameters.ToArray());
                }

                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                // Fill leaves the connection in the state it found it, so the already open
                // connection stays open until the using block disposes it.
                adapter.Fill(dataTable);
                // Detaches the caller's parameter objects from this command before it is
                // discarded.
                cmd.Parameters.Clear();
                return dataTable;
            }
        }

        /// <summary>
        /// GetConnection only ever yields SQLite connections, so the cast here gives a null
        /// connection and Fill fails.
        /// </summary>
        protected virtual DataTable ExecuTableOdbc(string commandText, object param = null, CommandType commandType = CommandType.Text)
        {
            DataTable dataTable = new DataTable();
            using (IDbConnection conn = GetConnection())
            {
                // Only a List<OdbcParameter> is used; ODBC binds parameters by position to ?
                // markers, so the list order must match the SQL.
                List<OdbcParameter> ls_parameters = param as List<OdbcParameter>;
                OdbcCommand cmd = new OdbcCommand(commandText, conn as OdbcConnection) { CommandType = commandType };

                if (ls_parameters != null && ls_parameters.Count > 0)
                {
                    cmd.Parameters.AddRange(ls_parameters.ToArray());
                }

                OdbcDataAdapter adapter = new OdbcDataAdapter(cmd);
                adapter.Fill(dataTable);
                cmd.Parameters.Clear();
                return dataTable;
            }
        }

        /// <summary>
        /// Same as the ODBC path: the SqlConnection cast of an SQLite connection is null.
        /// </summary>
        protected virtual DataTable ExecuTableMSSQL(string commandText, object param = null, CommandType commandType = CommandType.Text)
        {
            DataTable dataTable = new DataTable();
            using (IDbConnection conn = GetConnection())
            {
                // Only a List<SqlParameter> is used; SqlClient binds these by @name, so order does
                // not matter but names must match the SQL.
                List<SqlParameter> ls_parameters = param as List<SqlParameter>;
                SqlCommand cmd = new SqlCommand(commandText, conn as SqlConnection) { CommandType = commandType };

                if (ls_parameters != null && ls_parameters.Count > 0)
                {
                    cmd.Parameters.AddRange(ls_parameters.ToArray());
                }

                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dataTable);
                // A SqlParameter still held by one collection cannot be added to another, so
                // clearing lets the caller reuse the list on a later command.
                cmd.Parameters.Clear();
                return dataTable;
            }
        }

        #endregion

        protected bool IsDbConnected()
        {
            using (IDbConnection conn = GetConnection())
            {
                // GetConnection has already opened the connection or thrown, so false is returned
                // only if the state is something other than Open after a successful open.
                if (conn.State == ConnectionState.Open)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
