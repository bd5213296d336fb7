using System;
using System.Data.SQLite;
using System.IO;
using Dapper;
using Xunit;

// The tests share the Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DAL.Tests
{
    /// <summary>
    /// The shipped databases for the tests: Restore puts the copies the build made (Shipped\) back
    /// into Data\, where BaseDAL opens them; Exec and Scalar set up and read rows directly.
    /// </summary>
    public static class TestData
    {
        public const string Main = "yposmain";
        public const string Bill = "yposbill";

        private static string Dir(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        public static void Restore()
        {
            foreach (var file in Directory.GetFiles(Dir("Shipped"), "*.db"))
            {
                string target = Path.Combine(Dir("Data"), Path.GetFileName(file));
                File.Delete(target + "-journal");
                File.Copy(file, target, true);
            }
        }

        public static int Exec(string db, string sql, object param = null)
        {
            using (var conn = Open(db))
            {
                return conn.Execute(sql, param);
            }
        }

        public static T Scalar<T>(string db, string sql, object param = null)
        {
            using (var conn = Open(db))
            {
                return conn.ExecuteScalar<T>(sql, param);
            }
        }

        private static SQLiteConnection Open(string db)
        {
            var conn = new SQLiteConnection("Data Source=" + Path.Combine(Dir("Data"), db + ".db"));
            conn.Open();
            return conn;
        }
    }
}
