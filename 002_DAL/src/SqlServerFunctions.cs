using System;
using System.Data.SQLite;

namespace DAL
{
    /// <summary>
    /// The SQL Server functions that the DAL's SQL calls, given to SQLite: getdate() (Tb_PromoteDAL)
    /// as the local time "yyyy-MM-dd HH:mm:ss", and charindex(find, text) (Tb_SpflDAL) as the
    /// 1-based position of find in text, 0 when absent. Registered once, before the first connection.
    /// </summary>
    internal static class SqlServerFunctions
    {
        private static readonly Lazy<bool> _registered = new Lazy<bool>(() =>
        {
            SQLiteFunction.RegisterFunction("getdate", 0, FunctionType.Scalar, null,
                (SQLiteInvokeDelegate)((name, args) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), null);
            SQLiteFunction.RegisterFunction("charindex", 2, FunctionType.Scalar, null,
                (SQLiteInvokeDelegate)((name, args) => args[0] is DBNull || args[1] is DBNull ? (object)DBNull.Value
                    : Convert.ToString(args[1]).IndexOf(Convert.ToString(args[0]), StringComparison.OrdinalIgnoreCase) + 1), null);
            return true;
        });

        internal static bool Register()
        {
            return _registered.Value;
        }
    }
}
