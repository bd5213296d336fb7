using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Dapper;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLL.Tests
{
    /// <summary>
    /// The shipped databases for the tests: Restore puts the copies the build made (Shipped\) back
    /// into Data\, where BaseDAL opens them, and adds the shop settings every test reads (BaseBLL
    /// caches them for the whole run, so they are the same for all tests).
    /// </summary>
    public static class TestData
    {
        public const string Main = "yposmain";
        public const string Bill = "yposbill";
        public const string IdShop = "S1";

        /// <summary>
        /// The till's domain has a base folder ending in a separator, and the code joins file names
        /// to it (PublicUtil.DbPath = BaseDirectory + @"Data\yposmain.db"); the domain that xunit
        /// makes under Mono has none, so it is given one here (Mono keeps it in SetupInformationNoCopy).
        /// </summary>
        static TestData()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = baseDir + Path.DirectorySeparatorChar;
            }
        }

        private static string Dir(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        public static void Restore()
        {
            foreach (var file in Directory.GetFiles(Dir("Shipped"), "*.db"))
            {
                string target = Path.Combine(Dir("Data"), Path.GetFileName(file));
                File.Delete(target + "-journal");
                File.Copy(file, target, true);
            }
            foreach (var (bm, value) in new[] { ("id_masteruser", "M1"), ("id_shop", IdShop), ("id_shop_master", IdShop) })
            {
                Exec(Main, "insert into ts_local (bm, value) values (@bm, @value)", new { bm, value });
            }
            foreach (var (parmcode, parmvalue) in new[] { ("je_digit", "2"), ("dj_digit", "2"), ("sl_digit", "3"), ("zk_digit", "2") })
            {
                Exec(Main, "insert into ts_parm (id, id_masteruser, parmcode, parmvalue) values (@parmcode, 'M1', @parmcode, @parmvalue)", new { parmcode, parmvalue });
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
