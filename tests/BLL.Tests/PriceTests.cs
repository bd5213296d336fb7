/*
 * Checks the three pricing classes on a two-unit line at retail 10, member price 8 and further
 * tiers 7 and 6, and that PriceFactory picks the class from the hy_cx_select parameter. Each test
 * starts from restored databases. The special-price test also writes a promotion that the till's
 * shop S1 falls under.
 */
using System.Collections.Generic;
using Model;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// The three pricing modes (ts_parm hy_cx_select) and PriceFactory's choice among them.
    /// </summary>
    public class PriceTests
    {
        public PriceTests()
        {
            TestData.Restore();
        }

        /// <summary>
        /// Every line is 2 units at 10 with zk 1, so amounts come to 20 before any price rule.
        /// </summary>
        private static Line Item(int xh, string id_sp)
        {
            return new Line { xh = xh, id_sp = id_sp, id_shopsp = id_sp, mc = id_sp, sl = 2, dj = 10, dj_ls = 10, dj_hy = 8, dj_hy2 = 7, dj_hy3 = 6, zk = 1 };
        }

        /// <summary>
        /// flag_yhlx picks how the member is priced: these tests use 2 for the member price and 1
        /// for the tier discount zk.
        /// </summary>
        private static Member Member(byte flag_yhlx, decimal zk)
        {
            return new Member { baseinfo = new Baseinfo { id = "H1", id_hyfl = "F1", flag_yhlx = flag_yhlx, zk = zk } };
        }

        [Fact]
        public void Factory_PicksModeByHyCxSelect()
        {
            TestData.Exec(TestData.Main, "insert into ts_parm (id, id_masteruser, parmcode, parmvalue) values ('p1', 'M1', 'hy_cx_select', '1')");
            Assert.IsType<PriceHyNotPromote>(new PriceFactory().Create());
            // Create reads the parameter on each call, so updating the row changes the class the
            // next Create returns.
            TestData.Exec(TestData.Main, "update ts_parm set parmvalue = '2' where parmcode = 'hy_cx_select'");
            Assert.IsType<PricePromoteNotHy>(new PriceFactory().Create());
            TestData.Exec(TestData.Main, "update ts_parm set parmvalue = '3' where parmcode = 'hy_cx_select'");
            Assert.IsType<PriceHyOnPromote>(new PriceFactory().Create());
        }

        [Fact]
        public void HyNotPromote_MemberPrice()
        {
            var lines = new List<Line> { Item(1, "SP1") };
            var result = new PriceHyNotPromote().Execute(Member(2, 1), ref lines);
            Assert.True(result.Success);
            Assert.Equal(8m, lines[0].dj);
            Assert.Equal(1, lines[0].is_dj_hy);
            // 16 is 2 units at the member price 8.
            Assert.Equal(16m, lines[0].je_ys);
        }

        [Fact]
        public void HyOnPromote_MemberDiscount()
        {
            var lines = new List<Line> { Item(1, "SP1") };
            new PriceHyOnPromote().Execute(Member(1, 0.9m), ref lines);
            Assert.Equal(0.9m, lines[0].zk);
            // je stays 2 × 10 = 20, je_ys is 20 × 0.9 = 18, and je_yh_total is the 2 taken off.
            Assert.Equal(20m, lines[0].je);
            Assert.Equal(18m, lines[0].je_ys);
            Assert.Equal(2m, lines[0].je_yh_total);
        }

        [Fact]
        public void PromoteNotHy_PromotedLineKeepsRetailPrice()
        {
            // SP1 is on special offer at 7.5; the member price is 8 for every line.
            TestData.Exec(TestData.Main, "insert into tb_promote (id, id_masteruser, id_bill, dh, xh, style, preferential, id_object, result_1, day_b, day_e, flag_stop, flag_delete) values ('r1', 'M1', 'B1', 'CX1', 1, 'dp', 'tj', 'SP1', 7.5, '2000-01-01', '2099-12-31', 0, 0)");
            // id_shop '0' makes the offer cover shop S1, which Restore sets up.
            TestData.Exec(TestData.Main, "insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s1', 'M1', 'B1', '0', 0)");
            var lines = new List<Line> { Item(1, "SP1"), Item(2, "SP2") };
            new PricePromoteNotHy().Execute(Member(2, 1), ref lines);
            Assert.Equal(7.5m, lines[0].dj_tj_cx);
            // SP1 keeps dj 10 with its special price in dj_tj_cx, so je_ys is 2 × 7.5 = 15; SP2 is
            // not on offer and gets the member price 8, for 16.
            Assert.Equal(10m, lines[0].dj);
            Assert.Equal(15m, lines[0].je_ys);
            Assert.Equal(8m, lines[1].dj);
            Assert.Equal(16m, lines[1].je_ys);
        }
    }
}
