using System.Collections.Generic;
using Model;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// The promotion engine's gift offer, through the pricing at settlement (PriceFactory ->
    /// PriceBase.PromoteAll). Its special price is tested in PriceTests.PromoteNotHy_PromotedLineKeepsRetailPrice.
    /// </summary>
    public class PromoteTests
    {
        public PromoteTests()
        {
            TestData.Restore();
        }

        [Fact]
        public void Settlement_OffersTheGiftOfAGiftPromotionOnce()
        {
            // Buy 2 of SP1 and take 1 of SP9 free (result_1 0), in every shop.
            TestData.Exec(TestData.Main, "insert into tb_promote (id, id_masteruser, id_bill, dh, xh, style, preferential, id_object, id_hyfl, condition_1, result_1, result_2, id_object_largess, day_b, day_e, flag_stop, flag_delete) values ('r2', 'M1', 'B2', 'CX2', 1, 'dp', 'zs', 'SP1', '0', 2, 0, 1, 'SP9', '2000-01-01', '2099-12-31', 0, 0)");
            TestData.Exec(TestData.Main, "insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s2', 'M1', 'B2', '0', 0)");
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, flag_delete, nlast) values ('G9', 'M1', 'S1', 'SP9', '00009', '纸巾', '6900000000099', '包', 3, 0, 1)");
            var lines = new List<Line> { new Line { xh = 1, id_sp = "SP1", id_shopsp = "G1", mc = "可乐", sl = 2, dj = 10, dj_ls = 10, zk = 1 } };

            var result = new PriceFactory().Create().Execute(null, ref lines, true);

            var offer = Assert.Single((List<Largess>)result.Data);
            Assert.Equal(0m, offer.id_dj_largess);
            Assert.Equal(1m, offer.id_sl_largess);
            Assert.Equal("B2", offer.ls_dh);
            var gift = Assert.Single(offer.LargessDetails);
            Assert.Equal("6900000000099", gift.barcode);
            Assert.Equal(3m, gift.dj_ls);
            // The buying line carries the promotion, so that FrmMain can undo it if no gift is taken.
            Assert.Equal("B2", lines[0].id_billcx);

            // The gift is taken (FrmMain.SelectLargess adds its line): a second settlement offers it no more.
            lines.Add(new Line { xh = 2, id_sp = "SP9", id_shopsp = "G9", mc = "纸巾", sl = 1, zk = 1, flag_zs = true, id_billcx = "B2" });
            result = new PriceFactory().Create().Execute(null, ref lines, true);
            Assert.Empty((List<Largess>)result.Data);
            Assert.Equal("B2", lines[0].id_billcx);
        }
    }
}
