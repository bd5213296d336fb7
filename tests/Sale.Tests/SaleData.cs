using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using Dapper;
using EDI.Tests;
using Model;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sale.Tests
{
    /// <summary>
    /// The shop a sale runs in: Restore puts the shipped databases (Shipped\) back into Data\ and adds
    /// the shop, its pay methods and settings, a special price on SP1 and a points rule. The member
    /// service is a FakeServer for the whole run (BaseBLL caches its address), which takes every
    /// stored-value payment and answers the card's new balance, 95 (90 + 5 bonus).
    /// </summary>
    public static class SaleData
    {
        public const string Main = "yposmain";
        public const string Bill = "yposbill";
        public static readonly FakeServer MemberService = new FakeServer("{\"State\":\"Done\",\"Message\":\"\",\"Data\":{\"je_qm\":90,\"je_qm_zs\":5}}");

        /// <summary>
        /// The till's domain has a base folder ending in a separator, and the code joins file names
        /// to it (BaseDirectory + @"Data\yposmain.db"); the domain that xunit makes under Mono has
        /// none, so it is given one here (Mono keeps it in SetupInformationNoCopy).
        /// </summary>
        static SaleData()
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                var setup = (AppDomainSetup)typeof(AppDomain).GetProperty("SetupInformationNoCopy", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppDomain.CurrentDomain);
                setup.ApplicationBase = baseDir + Path.DirectorySeparatorChar;
            }
            LogonModel.user = new Tb_User { id = "U1", name = "收银员" };
            // In an AppDomain that is not the process's first (xunit's), Mono's HttpUtility.UrlEncode of
            // a non-ASCII value looks up its encoder in the web configuration, which then takes over
            // ConfigurationManager and leaves AppSettings empty (ReceiptFolder, the pay gateway's
            // settings); the till's own domain is not affected. An encoder set here needs no look-up.
            System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder();
        }

        public static string Dir(string name) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);

        public static void Restore()
        {
            foreach (var file in Directory.GetFiles(Dir("Shipped"), "*.db"))
            {
                string target = Path.Combine(Dir("Data"), Path.GetFileName(file));
                File.Delete(target + "-journal");
                File.Copy(file, target, true);
            }
            Exec(Main, @"insert into ts_local (bm, value) values ('id_masteruser', 'M1'), ('id_shop', 'S1'), ('id_shop_master', 'S1'),
                    ('appid', 'A1'), ('appkey', 'K1'), ('memberserviceadress', @url), ('frxs_api', '1'), ('frxs_storesyscode', '88');
                insert into tb_shop (id, id_masteruser, bm, mc, address, flag_state, flag_delete) values ('S1', 'M1', '0001', '一号店', '一号路1号', 1, 0);
                insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('CZK', 'M1', '储值卡', 3, 0, 0), ('WX', 'M1', '微信', 5, 0, 0);
                insert into ts_parm (id, id_masteruser, parmcode, parmvalue) values ('je_digit', 'M1', 'je_digit', '2'), ('dj_digit', 'M1', 'dj_digit', '2'), ('sl_digit', 'M1', 'sl_digit', '3'), ('zk_digit', 'M1', 'zk_digit', '2');
                insert into ts_parm_pos (id_masteruser, id, id_shop, parmcode, parmvalue) values ('M1', 'ml', 'S1', 'pos_ml', '1');
                insert into tb_promote (id, id_masteruser, id_bill, dh, rulename, xh, style, preferential, id_object, id_hyfl, result_1, day_b, day_e, flag_stop, flag_delete) values ('r1', 'M1', 'B1', 'CX1', '可乐特价', 1, 'dp', 'tj', 'SP1', '0', 7.5, '2000-01-01', '2099-12-31', 0, 0);
                insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s1', 'M1', 'B1', '0', 0);
                insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j1', 'M1', '0', '0', 'bill', '0', 1, 1, 0, 1, 1, 4, '2000-01-01', '2099-12-31', 0);",
                new { url = MemberService.Url });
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
