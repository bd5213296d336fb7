using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Dapper;

namespace Shared.Tests
{
    /// <summary>
    /// The till's databases beside a test project (this file is linked into each): PutBackShipped puts
    /// the copies the build made (Shipped\) back into Data\, where the DAL opens them; Exec and Scalar
    /// set up and read rows directly.
    /// </summary>
    public class ShippedDatabases
    {
        public const string Main = "yposmain";
        public const string Bill = "yposbill";

        /// <summary>
        /// The till's domain has a base folder ending in a separator, and the code joins file names to
        /// it (BaseDirectory + @"Data\yposmain.db"); the domain that xunit makes under Mono has none, so
        /// it is given one here (Mono keeps it in SetupInformationNoCopy).
        /// </summary>
        static ShippedDatabases()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = baseDir + Path.DirectorySeparatorChar;
            }
        }

        public static string Dir(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        public static void PutBackShipped()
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
