using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq.Expressions;
using System.Reflection.Emit;

namespace EDI {
    public static class SqlMapperExtensions
    {
        /// <summary>
        /// The transaction parameter is not attached to the command, so the statement runs outside
        /// it.
        /// </summary>
        public static int ExecuteNonQuery(this SQLiteConnection connection, string sql, IDbTransaction transaction = null)
        {
            using (var cmd = new SQLiteCommand(connection)) {
                cmd.CommandText = sql;
                return cmd.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// Commits when the action returns, rolls back if it throws, then rethrows. The transaction
        /// is not disposed on either path.
        /// </summary>
        public static void ExecTransaction(this SQLiteConnection connection, Action<SQLiteConnection, IDbTransaction> action, IsolationLevel isolation = IsolationLevel.ReadCommitted) {
            DbTransaction trans = connection.BeginTransaction(isolation);//transaction of the underlying DB

            try {
                action.Invoke(connection, trans);
                if (trans != null) {
                    trans.Commit();
                    trans = null; //avoid calling Dispose and Rollback after commit
                }
            }
            catch (Exception exp) {
                if (trans != null) {
                    trans.Rollback();
                    trans = null; //avoid calling Dispose and Rollback twice
                }
                // Rethrowing with "throw exp" resets the exception's stack trace to this point.
                throw exp; //bubble up
            }
        }

    }
}
