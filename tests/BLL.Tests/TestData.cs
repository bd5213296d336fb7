using Shared.Tests;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLL.Tests
{
    /// <summary>
    /// The shipped databases for the tests: Restore puts them back (ShippedDatabases) and adds the shop
    /// settings every test reads (BaseBLL caches them for the whole run, so they are the same for all tests).
    /// </summary>
    public class TestData : ShippedDatabases
    {
        public const string IdShop = "S1";

        public static void Restore()
        {
            PutBackShipped();
            foreach (var (bm, value) in new[] { ("id_masteruser", "M1"), ("id_shop", IdShop), ("id_shop_master", IdShop) })
            {
                Exec(Main, "insert into ts_local (bm, value) values (@bm, @value)", new { bm, value });
            }
            foreach (var (parmcode, parmvalue) in new[] { ("je_digit", "2"), ("dj_digit", "2"), ("sl_digit", "3"), ("zk_digit", "2") })
            {
                Exec(Main, "insert into ts_parm (id, id_masteruser, parmcode, parmvalue) values (@parmcode, 'M1', @parmcode, @parmvalue)", new { parmcode, parmvalue });
            }
        }
    }
}
