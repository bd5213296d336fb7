using Model;
using Shared.Tests;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Maintenance.Tests
{
    /// <summary>
    /// The till's databases for a test: Restore puts the shipped copies (Shipped\) back into Data\ and
    /// writes the seeded shop's settings and cashier, the same for every test (BaseBLL keeps them in
    /// statics for the whole run).
    /// </summary>
    public class TillData : ShippedDatabases
    {
        static TillData()
        {
            // In xunit's domain under Mono the first HttpUtility.UrlEncode (HttpUtil.BuildQuery) looks
            // for a web encoder in the web config and so swaps in System.Web's config system, after which
            // appSettings (PublicUtil.UnifiedPayUrl) read empty; the till's own domain does not. The
            // default encoder, set first, keeps the test's config.
            System.Web.Util.HttpEncoder.Current = System.Web.Util.HttpEncoder.Default;
        }

        /// <summary>
        /// Fresh databases holding the seeded shop SH001 and its cashier U001 (logged on), with every
        /// service address at the stand-in's url.
        /// </summary>
        public static void Restore(string url)
        {
            PutBackShipped();
            var locals = new[]
            {
                ("id_masteruser", "MU001"), ("id_shop", "SH001"), ("id_shop_master", "SH001"), ("ticket", "TICKET-SH001-7F3A9C"),
                ("busin_url", url), ("memberserviceadress", url), ("appid", "APP-MU001"), ("appkey", "KEY-MU001-5D21E8"),
                ("selftstoreserviceadress", url), ("id_lszd", "LSZD-TEST"), ("mc_shop", "演示自助便利店")
            };
            foreach (var (bm, value) in locals)
            {
                Exec(Main, "insert into ts_local (bm, value) values (@bm, @value)", new { bm, value });
            }
            Exec(Main, "insert into tb_shop (id, id_masteruser, bm, mc, id_shop_ps, flag_state, flag_delete, nlast) values ('SH001', 'MU001', '001', '演示自助便利店', 'SH001', 1, 0, 1)");
            Exec(Main, "insert into tb_user (id, id_masteruser, id_shop, username, name, password, flag_state, flag_delete, nlast) values ('U000', 'MU001', 'SH001', 'admin', '店长', 'ADMIN-PWD', 1, 0, 1), ('U001', 'MU001', 'SH001', '1001', '自助收银员', 'E10ADC3949BA59ABBE56E057F20F883E', 1, 0, 1)");
            LogonModel.user = new Tb_User { id = "U001", username = "1001" };
        }
    }
}
