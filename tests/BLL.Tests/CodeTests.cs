using System.Reflection;
using Model;
using Model.Enums;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// Scanned codes: the payment-code classifier, and the scale's barcodes.
    /// </summary>
    public class CodeTests
    {
        [Fact]
        public void CodeTranslator_NamesTheCallersTest()
        {
            // Each result is tested by the screens under their own names for the same payment.
            Assert.Equal(PayType.WechatScan, CodeTranslator.To("134567890123456789"));
            Assert.Equal(PayType.微信, CodeTranslator.To("134567890123456789"));
            Assert.Equal(PayType.AliScan, CodeTranslator.To("284567890123456789"));
            Assert.Equal(PayType.支付宝, CodeTranslator.To("284567890123456789"));
            Assert.Equal(PayType.UnionScan, CodeTranslator.To("6234567890123456789"));
            Assert.Equal(PayType.商品条码, CodeTranslator.To("6901234567892"));
        }

        [Fact]
        public void DzcCode_AmountBarcode()
        {
            // Shipped settings (DbUpdateBLL's defaults): flag 22, barcode type 2 = goods code + amount.
            TestData.Restore();
            Assert.True(new DbUpdateBLL().UpdateSqlBySelf());
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, flag_czfs, flag_delete, nlast) values ('G1', 'M1', 'S1', 'SP1', '00001', '苹果', '00001', 'kg', 5, 1, 0, 1)");
            var result = new CodeSpBLL().DzcCode("2200001012507");
            Assert.True(result.Success);
            var line = (Line)result.Data;
            Assert.Equal("G1", line.id_shopsp);
            Assert.Equal("je", line.dzc_type);
            Assert.Equal(12.5m, line.je);
            Assert.Equal(2.5m, line.sl);
            Assert.Equal(5m, line.dj);
        }

        [Fact]
        public void DzcCode_WeightBarcode()
        {
            // Barcode type 1 = goods code + weight (3 places): 2.5 kg at 5 comes to 12.5.
            TestData.Restore();
            Assert.True(new DbUpdateBLL().UpdateSqlBySelf());
            TestData.Exec(TestData.Main, "update ts_local set value = '1' where bm = 'barcode_type'");
            TestData.Exec(TestData.Main, "insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, flag_czfs, flag_delete, nlast) values ('G1', 'M1', 'S1', 'SP1', '00001', '苹果', '00001', 'kg', 5, 1, 0, 1)");
            // BaseBLL keeps the barcode type of its first read for the whole run.
            var barcodeType = typeof(BaseBLL).GetField("_barcode_type", BindingFlags.NonPublic | BindingFlags.Static);
            barcodeType.SetValue(null, "");
            try
            {
                var line = (Line)new CodeSpBLL().DzcCode("2200001025000").Data;
                Assert.Equal(2.5m, line.sl);
                Assert.Equal(12.5m, line.je);
            }
            finally
            {
                barcodeType.SetValue(null, "");
            }
        }
    }
}
