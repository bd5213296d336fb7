using System;
using System.Collections;
using System.Collections.Generic;
using Model;
using Model.Enums;
using Xunit;

namespace BLL.Tests
{
    /// <summary>
    /// SavePos builds the payment class from the pay type; the pay type's names are aliases of one
    /// value (tb_pay.flag_type), so the class is chosen by the value, not by ToString().
    /// </summary>
    public class PayTypeTests
    {
        [Fact]
        public void SavePos_ReachesThePaymentClassOfEachName()
        {
            TestData.Restore();
            LogonModel.user = new Tb_User { id = "U1", username = "cashier" };
            TestData.Exec(TestData.Main, "insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('P4', 'M1', '支付宝', 4, 0, 0), ('P5', 'M1', '微信', 5, 0, 0), ('P10', 'M1', '云闪付', 10, 0, 0)");
            // With no pay config each class answers with its own message before any request is sent.
            var expected = new Dictionary<PayType, string>
            {
                { PayType.WechatScan, "商家未设置微信支付" },
                { PayType.AliScan, "商家未设置支付宝支付" },
                { PayType.UnionScan, "商家未设置云闪付" }
            };
            foreach (var pay in expected)
            {
                var lines = new List<Line> { new Line { xh = 1, id_sp = "SP1", barcode = "6901234567892", sl = 1, dj = 10, dj_ls = 10, zk = 1, je = 10, je_zk = 10, je_ys = 10 } };
                var ht = new Hashtable
                {
                    { "lines", lines }, { "member", null }, { "pay_type", (int)pay.Key }, { "auth_code", "134567890123456789" },
                    { "id_bill", Guid.NewGuid().ToString() }, { "openid", "" }, { "out_trade_no", "S1" + Guid.NewGuid().ToString("N") }
                };
                var result = new SavePosSelfBLL().SavePos(ht);
                Assert.False(result.Success);
                Assert.StartsWith(pay.Value, string.Join("|", result.Message));
            }
        }
    }
}
