/*
 * Checks the DALs over yposmain.db master data; each test inserts its own rows into restored
 * databases and asserts what the DAL reads or writes. Several tests pin down filters: anonymous
 * objects used as column filters, and rows excluded by their stop, use or state flags. Others
 * cover the SQL Server functions charindex and getdate, which the queries use and which must work
 * on SQLite. The promotion test builds its dates from the current day, so it holds on any run
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using Model.Enums;
using Xunit;

namespace DAL.Tests
{
    /// <summary>
    /// The master data the till reads from yposmain.db: users and rights, goods and barcodes,
    /// members, categories, promotions, pay methods, shops and adverts.
    /// </summary>
    public class MasterDataTests
    {
        public MasterDataTests()
        {
            TestData.Restore();
        }

        [Fact]
        public void UserGetItem_UsesItsFilter_AndUpdateWritesThatUserOnly()
        {
            TestData.Exec(TestData.Main, "insert into tb_user (id, id_shop, username, password, flag_state) values ('U1', 'S1', 'first', 'P1', 1), ('U2', 'S1', 'second', 'P2', 1)");
            var dal = new Tb_UserDAL(FlagDbType.POS);

            // GetItem filters by the anonymous object's property, so it finds U2 rather than the
            // first row, and gives null when nothing matches.
            Tb_User user = dal.GetItem(new { username = "second" });
            Assert.Equal("U2", user.id);
            Assert.Null(dal.GetItem(new { username = "nobody" }));

            user.password = "NEW";
            Assert.True(dal.Update(user));
            // Ordered by id, U1's password is untouched and only U2's has changed.
            Assert.Equal("P1,NEW", TestData.Scalar<string>(TestData.Main, "select group_concat(password) from (select password from tb_user order by id)"));
        }

        [Fact]
        public void Authen_GivesTheFunctionsOfTheUsersRoles()
        {
            TestData.Exec(TestData.Main, "insert into tb_user_role (id, id_user, id_role, flag_delete) values ('UR1', 'U1', 'R1', 0)");
            TestData.Exec(TestData.Main, "insert into tb_pos_function (id, bm, mc, flag_type, flag_stop) values ('F1', '75', '删除商品', 1, 0), ('F2', '40', '取消交易', 1, 0)");
            // R1 links both functions, but F2's link has flag_use 0, so only function 75 is
            // granted.
            TestData.Exec(TestData.Main, "insert into tb_role_pos_function (id, id_role, id_pos_function, flag_use) values ('RF1', 'R1', 'F1', 1), ('RF2', 'R1', 'F2', 0)");

            List<Authen> rights = new AuthenDAL(FlagDbType.POS).GetFunctionAuthen("U1");

            Assert.Equal("75", Assert.Single(rights).bm);
            // flag_type comes back as the string "1", though the column was written as a number.
            Assert.Equal("1", rights[0].flag_type);
        }

        [Fact]
        public void SearchBarcode_FindsByBarcodeTableOrGoods_AndReportsUnknown()
        {
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_sp, bm, mc, barcode, dj_ls, flag_state, flag_delete) values ('G1', 'SP1', '001', '可乐', '690001', 3.5, 1, 0), ('G2', 'SP2', '002', '雪碧', '690002', 3, 1, 0)");
            // 690009 is only in tb_sp_barcode, whose id_sp SP1 leads to goods row G1.
            TestData.Exec(TestData.Main, "insert into tb_sp_barcode (id, id_sp, barcode, flag_delete) values ('B1', 'SP1', '690009', 0)");
            var dal = new SearchBarcodeDAL(FlagDbType.POS);

            // one barcode-table hit: the goods row is found through ExecuteScalar
            BaseResult byBarcodeTable = dal.Search("690009");
            Assert.True(byBarcodeTable.Success);
            Assert.Equal("G1", Assert.Single((List<Tb_Shopsp>)byBarcodeTable.Data).id);

            BaseResult byGoods = dal.Search("690002");
            // 690002 is matched on the goods row's own barcode.
            Assert.Equal(3m, Assert.Single((List<Tb_Shopsp>)byGoods.Data).dj_ls);

            BaseResult unknown = dal.Search("123");
            // A barcode found in neither table fails with a single message.
            Assert.False(unknown.Success);
            Assert.Equal("未查询到此商品", unknown.Message.Single());
        }

        [Fact]
        public void Shopsp_GetItemUsesItsFilter_AndAddUpdateCount()
        {
            var dal = new Tb_ShopspDAL(FlagDbType.POS);
            // the list carries a join field (path) that is no column of tb_shopsp: it is not written
            Assert.Equal(2L, dal.AddRang(new List<Tb_Shopsp>
            {
                new Tb_Shopsp { id = "G1", id_sp = "SP1", id_spfl = "C1", bm = "001", barcode = "690001", dj_ls = 3.5m, flag_state = 1, path = "x" },
                new Tb_Shopsp { id = "G2", id_sp = "SP2", id_spfl = "C1", bm = "002", barcode = "690002", dj_ls = 3m, flag_state = 1 }
            }));
            // The category row is added after the goods rows, and category C1 is only joined in
            // when the goods are read.
            TestData.Exec(TestData.Main, "insert into tb_spfl (id, mc, path, flag_delete) values ('C1', '饮料', '/C1/', 0)");

            Tb_Shopsp item = dal.GetItem(new { bm = "002" });
            Assert.Equal("G2", item.id);
            item.dj_ls = 4m;
            Assert.True(dal.Update(item));

            Assert.Equal(4m, dal.GetList(new { id = "G2" }).Single().dj_ls);
            // Both goods are in C1, so the count filtered on id_spfl is 2.
            Assert.Equal(2, dal.GetCount(new { id_spfl = "C1" }));
            // The condition is passed as SQL text that starts with and and names the goods table
            // sp; mc_spfl is filled from category C1.
            Assert.Equal("饮料", dal.GetListByCondition(" and sp.bm = '001'").Single().mc_spfl);
        }

        [Fact]
        public void Member_AddFindUpdate_WithTierAndPointRules()
        {
            TestData.Exec(TestData.Main, "insert into tb_hyfl (id, mc, flag_yhlx, zk, flag_delete) values ('L1', '金卡', 1, 0.9, 0)");
            // J1 covers 2026 and J2 covers 2025, so a 2026 date should pick J1 alone.
            TestData.Exec(TestData.Main, "insert into tb_hy_jfrule (id, style, je, jf, day_b, day_e, flag_delete) values ('J1', 'bill', 1, 1, '2026-01-01', '2026-12-31', 0), ('J2', 'bill', 1, 2, '2025-01-01', '2025-12-31', 0)");
            var dal = new Tb_HyDAL(FlagDbType.POS);
            Assert.Equal(1, dal.Add(new Tb_Hy { id = "H1", id_shop = "S1", id_hyfl = "L1", membercard = "C100", phone = "13812345678", name = "张三", flag_sex = 1, birthday = new DateTime(1990, 5, 1) }));

            // Get by the full phone number returns the member with the tier name mc_hyfl taken
            // from L1.
            Baseinfo member = dal.Get("13812345678").Single();
            Assert.Equal("金卡", member.mc_hyfl);
            Assert.Equal("H1", dal.GetForLast("5678").Single().id);
            // GetForLast matches on the last digits 5678, while Get needs the whole number and
            // finds nothing.
            Assert.Empty(dal.Get("5678"));

            Assert.True(dal.Update(new Tb_Hy { id = "H1", id_shop = "S1", id_hyfl = "L1", membercard = "C100", phone = "13812345678", name = "李四", flag_stop = 0 }));
            Assert.Equal("李四", dal.GetItem("H1").name);

            Assert.Equal(0.9m, new Tb_HyflDAL(FlagDbType.POS).GetItem(new { id = "L1" }).zk);
            // Only J1's day_b to day_e range contains 2026-06-01.
            Assert.Equal("J1", new Tb_Hy_JfruleDAL(FlagDbType.POS).GetList("2026-06-01").Single().id);
        }

        [Fact]
        public void Spfl_CategoriesAndTheWeighedGoodsTree_ThroughCharindex()
        {
            TestData.Exec(TestData.Main, "insert into tb_spfl (id, id_father, bm, mc, path, sort_id, flag_delete) values ('A', '0', '01', '生鲜', '/A/', 1, 0), ('A1', 'A', '0101', '水果', '/A/A1/', 2, 0), ('B', '0', '02', '饮料', '/B/', 3, 0)");
            // G1 is weighed (flag_czfs 1) and sits in A1, while G2 in B is not weighed. charindex
            // finds 'A' and 'A1' inside A1's path '/A/A1/' but not 'B', so GetListForCz lists A
            // and A1.
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_sp, id_spfl, bm, flag_czfs, flag_state, flag_delete) values ('G1', 'SP1', 'A1', '001', 1, 1, 0), ('G2', 'SP2', 'B', '002', 0, 1, 0)");
            var dal = new Tb_SpflDAL(FlagDbType.POS);

            // A, A1, B is also the sort_id order 1, 2, 3.
            Assert.Equal(new[] { "A", "A1", "B" }, dal.Get().Select(t => t.id));
            Assert.Equal("水果", dal.GetById("A1").mc);
            // charindex(t.id, c.path) > 0 (SQL Server) runs on SQLite: the weighed goods' category and its parents
            Assert.Equal(new[] { "A", "A1" }, dal.GetListForCz().Select(t => t.id).OrderBy(t => t));
        }

        [Fact]
        public void Promote_SpecialPricesInForceToday_ThroughGetdate()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            string lastYear = DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd");
            // P1 runs from a year ago to 2999 in shop '0'; P2 ended a year ago. P3 starts today,
            // so its dates are in force and only its shop, S2, excludes it.
            TestData.Exec(TestData.Main, "insert into tb_promote (id, id_bill, style, preferential, id_object, result_1, day_b, day_e, time_b, time_e, flag_stop, flag_delete) values " +
                "('P1', 'PB1', 'dp', 'tj', 'SP1', 2.5, @lastYear, '2999-12-31', '00:00:00', '23:59:59', 0, 0), ('P2', 'PB2', 'dp', 'tj', 'SP2', 1, @lastYear, @lastYear, '00:00:00', '23:59:59', 0, 0), ('P3', 'PB3', 'dp', 'tj', 'SP3', 1, @today, '2999-12-31', '00:00:00', '23:59:59', 0, 0)", new { today, lastYear });
            TestData.Exec(TestData.Main, "insert into tb_promote_shop (id, id_bill, id_shop) values ('PS1', 'PB1', '0'), ('PS2', 'PB2', 'S1'), ('PS3', 'PB3', 'S2')");

            // getdate() (SQL Server) runs on SQLite: P2 has ended, P3 is for another shop
            Tb_Promote promote = Assert.Single(new Tb_PromoteDAL(FlagDbType.POS).Get("S1"));
            Assert.Equal("SP1", promote.id_object);
            // dj carries the special price from result_1.
            Assert.Equal(2.5m, promote.dj);
        }

        [Fact]
        public void PayMethodsAndTheirConfig()
        {
            TestData.Exec(TestData.Main, "insert into tb_pay (id, mc, flag_type, flag_stop) values ('PW', '微信', 5, 0), ('PC', '储值卡', 3, 0), ('PX', '现金', 1, 1)");
            TestData.Exec(TestData.Main, "insert into tb_pay_config (id, id_shop, flag_type, parmcode, parmvalue) values ('K1', 'S1', 5, 'mch_id', 'M5'), ('K2', 'S1', 4, 'mch_id', 'M4')");
            var dal = new Tb_PayDAL(FlagDbType.POS);

            // The stopped PX (flag_stop 1) is left out of GetList, yet Count gives 3, counting all
            // three rows inserted.
            Assert.Equal(new[] { "PC", "PW" }, dal.GetList().Select(t => t.id));
            Assert.Equal(3, dal.Count());
            // The config is filtered by shop and pay type, so type 4's row M4 is not returned.
            Assert.Equal("M5", new Tb_Pay_ConfigDAL(FlagDbType.POS).Get(new { id_shop = "S1", flag_type = 5 }).Single().parmvalue);
        }

        [Fact]
        public void ShopsAndAdverts()
        {
            TestData.Exec(TestData.Main, "insert into tb_shop (id, bm, mc, flag_state, flag_delete) values ('S1', '01', '一店', 1, 0), ('S2', '02', '二店', 2, 0)");
            TestData.Exec(TestData.Main, "insert into tb_advert (id, id_shop, filename, flag_type, flag) values ('AD1', '0', 'a.mp4', 1, 0), ('AD2', '0', 'b.mp4', 1, 1)");

            // Get returns only S1 (flag_state 1), but GetItem by id still finds S2, whose
            // flag_state is 2.
            Assert.Equal("S1", new Tb_ShopDAL(FlagDbType.POS).Get().Single().id);
            Assert.Equal("二店", new Tb_ShopDAL(FlagDbType.POS).GetItem(new { id = "S2" }).mc);
            // The filter keeps AD1 alone, because AD2 has flag 1.
            Assert.Equal("a.mp4", new Tb_AdvertDAL(FlagDbType.POS).GetList(new { flag_type = 1, flag = 0 }).Single().filename);
        }
    }
}
