/*
 * Checks the sale amounts worked out by RefreshFormula, SavePosSelfBLL.MoLing and MemberJfrule
 * against the restored databases. Each test first writes the settings its case needs into Main,
 * such as the pos_ml rounding mode, points rules or goods categories, and then asserts the
 * computed amounts.
 */
using System.Collections.Generic;
using Model;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// Amounts of a sale: line amounts, rounding of the amount due, member points.
    /// </summary>
    public class SettlementTests
    {
        public SettlementTests()
        {
            // xunit builds a new instance for each test, so every test starts from the shipped
            // databases plus the shop settings, with je_digit 2.
            TestData.Restore();
        }

        [Fact]
        public void RefreshFormula_Amounts()
        {
            var lines = new List<Line>
            {
                new Line { xh = 1, sl = 1, dj = 10, zk = 0.9m, je_yh_cx = 1 },
                new Line { xh = 2, sl = 1, dj = 3.333m, zk = 1 }
            };
            // The changed line's quantity, price and discount are taken over before the amounts.
            new RefreshFormula().Refresh(ref lines, new Line { xh = 1, sl = 3, dj = 10, zk = 0.9m });
            // Quantity 3 at 10 gives je 30.
            Assert.Equal(30m, lines[0].je);
            // The 0.9 discount gives 30 × 0.9 = 27.
            Assert.Equal(27m, lines[0].je_zk);
            // Total concession is 3 from the discount plus the 1 of je_yh_cx.
            Assert.Equal(4m, lines[0].je_yh_total);
            // The amount due is 30 − 4.
            Assert.Equal(26m, lines[0].je_ys);
            // The second line's 3.333 is cut to je_digit 2.
            Assert.Equal(3.33m, lines[1].je_ys);
        }

        [Fact]
        public void MoLing_RoundingModes()
        {
            // The row must exist before the loop, because the loop only updates its parmvalue.
            TestData.Exec(TestData.Main, "insert into ts_parm_pos (id_masteruser, id, id_shop, parmcode, parmvalue) values ('M1', 'pm1', 'S1', 'pos_ml', '0')");
            // The expected amount for each pos_ml value, all from 12.37.
            var expected = new Dictionary<string, decimal> { { "0", 12.37m }, { "1", 12.3m }, { "2", 12m }, { "3", 12.4m }, { "4", 12m }, { "5", 12.35m }, { "6", 12m } };
            foreach (var mode in expected)
            {
                TestData.Exec(TestData.Main, "update ts_parm_pos set parmvalue = @value where parmcode = 'pos_ml'", new { value = mode.Key });
                decimal amount = 12.37m;
                decimal dropped = new SavePosSelfBLL().MoLing(ref amount);
                Assert.Equal(mode.Value, amount);
                // The dropped part is the signed difference, so mode 3, which rounds up to 12.4,
                // gives −0.03.
                Assert.Equal(12.37m - mode.Value, dropped);
            }
        }

        [Fact]
        public void MemberJfrule_ItemAndBillRules()
        {
            // SP1 earns by its own rule (1 point per 10, rounded down); the rest by the bill rule
            // for every shop and member class (1 point per 1, whole points).
            TestData.Exec(TestData.Main, "insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j1', 'M1', 'S1', 'F1', 'dp', 'SP1', 10, 1, 0, 1, 0, 2, '2000-01-01', '2099-12-31', 0)");
            TestData.Exec(TestData.Main, "insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j2', 'M1', '0', '0', 'bill', '0', 1, 1, 0, 1, 0, 4, '2000-01-01', '2099-12-31', 0)");
            var lines = new List<Line>
            {
                new Line { xh = 1, id_sp = "SP1", sl = 1, je_ys = 25 },
                new Line { xh = 2, id_sp = "SP2", sl = 1, je_ys = 33.4m }
            };
            decimal jf_yd = 0;
            // An empty payment list is passed, with member class F1 and 1.
            new MemberJfrule().Calculate("F1", 1, new List<Td_Pos_Sk>(), ref lines, ref jf_yd);
            // 25 / 10 = 2.5 points, rounded down to 2.
            Assert.Equal(2m, lines[0].jf_sp);
            // SP2 falls to the bill rule, which leaves the line's own points at 0.
            Assert.Equal(0m, lines[1].jf_sp);
            // 33.4 gives 33 whole points from SP2 alone, so SP1's 25, already scored by its own
            // rule, is not counted again.
            Assert.Equal(33m, jf_yd);
        }

        [Fact]
        public void MemberJfrule_RuleWithNoPointsLeavesTheAmountToTheNext()
        {
            // SP1's rule for this shop and class gives 0 points for 20 (half on promotion, not
            // scored): the rule for every shop and class scores the same 10.
            TestData.Exec(TestData.Main, "insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j3', 'M1', 'S1', 'F1', 'dp', 'SP1', 100, 1, 0, 1, 0, 2, '2000-01-01', '2099-12-31', 0), ('j4', 'M1', '0', '0', 'dp', 'SP1', 1, 1, 0, 1, 0, 2, '2000-01-01', '2099-12-31', 0)");
            var lines = new List<Line> { new Line { xh = 1, id_sp = "SP1", sl = 2, sl_cx = 1, je_ys = 20 } };
            decimal jf_yd = 0;
            new MemberJfrule().Calculate("F1", 1, new List<Td_Pos_Sk>(), ref lines, ref jf_yd);
            // 10, not 10 plus j3's 0: the amount j3 scored nothing for passes on to j4 whole.
            Assert.Equal(10m, lines[0].jf_sp);
        }

        [Fact]
        public void MemberJfrule_CategoryRuleOnlyForItsOwnCategory()
        {
            // Category F10 (listed first) earns points; a line of category F1 does not.
            TestData.Exec(TestData.Main, "insert into tb_spfl (id, id_masteruser, bm, mc, path, sort_id, flag_delete, nlast) values ('F10', 'M1', '10', '饮料', ',F10,', 1, 0, 1), ('F1', 'M1', '1', '零食', ',F1,', 2, 0, 1)");
            // F1 is a prefix of F10, so the category must match exactly, not by its start.
            TestData.Exec(TestData.Main, "insert into tb_hy_jfrule (id, id_masteruser, id_shop, id_hyfl, style, id_object, je, jf, je_min, flag_jf, flag_cxjf, flag_digitlx, day_b, day_e, flag_delete) values ('j5', 'M1', '0', '0', 'spfl', 'F10', 1, 1, 0, 1, 0, 2, '2000-01-01', '2099-12-31', 0)");
            var lines = new List<Line> { new Line { xh = 1, id_sp = "SP2", id_spfl = "F1", sl = 1, je_ys = 8 } };
            decimal jf_yd = 0;
            new MemberJfrule().Calculate("F1", 1, new List<Td_Pos_Sk>(), ref lines, ref jf_yd);
            // No rule matches the line's category F1, so it earns nothing.
            Assert.Equal(0m, lines[0].jf_sp);
        }
    }
}
