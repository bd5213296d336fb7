using System;
using System.Data.SQLite;

namespace DAL
{
    /// <summary>
    /// getdate(), the SQL Server function that Tb_PromoteDAL's SQL calls, given to SQLite as the
    /// local time "yyyy-MM-dd HH:mm:ss" (the format of the rq/day columns). charindex() (Tb_SpflDAL)
    /// needs nothing: SQLite.Interop builds it in with its extension functions. Registered once,
    /// before the first connection is opened.
    /// </summary>
    internal static class SqlServerFunctions
    {
        private static readonly Lazy<bool> _registered = new Lazy<bool>(() =>
        {
            SQLiteFunction.RegisterFunction("getdate", 0, FunctionType.Scalar, null,
                (SQLiteInvokeDelegate)((name, args) => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")), null);
            return true;
        });

        internal static bool Register()
        {
            return _registered.Value;
        }
    }
}
