using Model;
using Shared.Tests;
using Xunit;

// The tests share the till's Data\ databases beside them, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sale.Tests
{
    /// <summary>
    /// The seeded shop SH001 at the till (stubs/BackOffice/seed.sql): Restore puts the shipped
    /// databases (Shipped\) back into Data\ and writes the shop's settings with every service at the
    /// stand-in, its pay methods (stored value; WeChat with its merchant number), rounding pos_ml 1,
    /// a special price on SP1 and a points rule (1 point a yuan) for every member; the same for every
    /// test (BaseBLL keeps them in statics for the whole run).
    /// </summary>
    public class SaleData : ShippedDatabases
    {
        static SaleData()
        {
            // In xunit's domain under Mono the first HttpUtility.UrlEncode of a non-ASCII value looks
            // for a web encoder in the web config and so swaps in System.Web's config system, after
            // which appSettings (ReceiptFolder, UnifiedPayUrl) read empty; the till's own domain does
            // not. The default encoder, set first, keeps the test's config.
            System.Web.Util.HttpEncoder.Current = System.Web.Util.HttpEncoder.Default;
            LogonModel.user = new Tb_User { id = "U001", username = "1001", name = "自助收银员" };
        }

        public static void Restore(string url)
        {
            PutBackShipped();
            Exec(Main, @"insert into ts_local (bm, value) values ('id_masteruser', 'MU001'), ('id_shop', 'SH001'), ('id_shop_master', 'SH001'), ('ticket', 'TICKET-SH001-7F3A9C'),
                    ('busin_url', @url), ('memberserviceadress', @url), ('appid', 'APP-MU001'), ('appkey', 'KEY-MU001-5D21E8'), ('id_lszd', 'LSZD-TEST'),
                    ('pay_query_count', '0'), ('frxs_api', '1'), ('frxs_storesyscode', '88');
                insert into tb_shop (id, id_masteruser, bm, mc, address, id_shop_ps, flag_state, flag_delete, nlast) values ('SH001', 'MU001', '001', '演示自助便利店', '一号路1号', 'SH001', 1, 0, 1);
                insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('CZK', 'MU001', '储值卡', 3, 0, 0), ('WX', 'MU001', '微信', 5, 0, 0);
                insert into tb_pay_config (id, id_masteruser, id_shop, shop_code, flag_type, parmcode, parmvalue, flag_delete) values
                    ('C1', 'MU001', 'SH001', '001', 5, 'pay_wx_is_use', '1', 0), ('C2', 'MU001', 'SH001', '001', 5, 'pay_wx_mch_id_child', '1600000001', 0);
                insert into ts_parm (id, id_masteruser, parmcode, parmvalue) values ('je_digit', 'MU001', 'je_digit', '2'), ('dj_digit', 'MU001', 'dj_digit', '2'), ('sl_digit', 'MU001', 'sl_digit', '3'), ('zk_digit', 'MU001', 'zk_digit', '2');
                insert into ts_parm_pos (id_masteruser, id, id_shop, parmcode, parmvalue) values ('MU001', 'ml', 'SH001', 'pos_ml', '1');
                insert into tb_promote (id, id_masteruser, id_bill, dh, rulename, xh, style, preferential, id_object, id_hyfl, result_1, day_b, day_e, flag_stop, flag_delete) values ('r1', 'MU001', 'B1', 'CX1', '可乐特价', 1, 'dp', 'tj', 'SP1', '0', 7.5, '2000-01-01', '2099-12-31', 0, 0);
                insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s1', 'MU001', 'B1', '0', 0);
                insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j1', 'MU001', '0', '0', 'bill', '0', 1, 1, 0, 1, 1, 4, '2000-01-01', '2099-12-31', 0);",
                new { url });
        }
    }
}
