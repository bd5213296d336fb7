using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BLL;
using Model;
using Model.Enums;
using Online.Tests;
using Utility;
using Xunit;

namespace Sale.Tests
{
    /// <summary>
    /// A paid sale through the till's own classes, in the order PosHandle.GoPay runs them: SavePos
    /// (td_pos_*, rounding by pos_ml 1, member points, the stored-value payment at the stand-in's
    /// member service), SaveLs (td_ls_*), CheckData, the receipt (PrinterBLL.Print_Zzsy to a PNG in
    /// Receipts\); a scanned-code payment that the stand-in's gateway leaves unpaid; the gift look-up.
    /// </summary>
    [Collection("BackOffice")]
    public class SaleTests
    {
        private readonly BackOfficeFixture _backOffice;

        public SaleTests(BackOfficeFixture backOffice)
        {
            _backOffice = backOffice;
            SaleData.Restore(backOffice.Url);
        }

        /// <summary>
        /// The seed's member 张三 as FrmPayStored finds it (MemberBLL.Search by phone).
        /// </summary>
        private static Member Member() => (Member)new MemberBLL().Search("13800000001").Data;

        /// <summary>
        /// SP1 (10, on special price 7.5) and SP2 (4.87), priced and numbered as FrmPayStored does
        /// before it pays (SkLsSelfBLL.PreSk): 12.37 due.
        /// </summary>
        private static List<Line> Cart(Member member, out string dh)
        {
            var lines = new List<Line>
            {
                new Line { xh = 1, id_sp = "SP1", id_shopsp = "G1", id_shop = "SH001", mc = "可乐", barcode = "6900000000011", dw = "瓶", sl = 1, dj = 10, dj_ls = 10, dj_hy = 10, zk = 1 },
                new Line { xh = 2, id_sp = "SP2", id_shopsp = "G2", id_shop = "SH001", mc = "面包", barcode = "6900000000022", dw = "个", sl = 1, dj = 4.87m, dj_ls = 4.87m, dj_hy = 4.87m, zk = 1 }
            };
            dh = (string)new SkLsSelfBLL().PreSk(member, ref lines).Data;
            return lines;
        }

        /// <summary>
        /// A payment as PosHandle.GoPay hands it to SavePos: stored value with the member's password
        /// (FrmPayStored), or a scanned code (FrmPayScan).
        /// </summary>
        private static BaseResult Pay(Member member, List<Line> lines, string dh, string id_bill, PayType pay_type = PayType.储值, string auth_code = "")
        {
            return new SavePosSelfBLL().SavePos(new Hashtable
            {
                { "lines", lines }, { "member", member }, { "pay_type", (int)pay_type }, { "auth_code", auth_code },
                { "id_bill", id_bill }, { "openid", pay_type == PayType.储值 ? EncryptUtil.Md5("666666") : "" }, { "out_trade_no", dh }
            });
        }

        private decimal Balance() => _backOffice.Server<decimal>("select je_qm + je_qm_zs from bo_hy_account where id_hy = 'HY001'");

        [Fact]
        public void SavePos_PaidStoredValueSale()
        {
            var member = Member();
            var lines = Cart(member, out string dh);
            decimal balance = Balance();

            var br = Pay(member, lines, dh, "B1");

            Assert.True(br.Success, string.Join(";", br.Message));
            // pos_ml 1 keeps one decimal: 12.37 is charged as 12.30 and the 0.07 is shared out on the lines.
            Assert.Equal(12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je_ys from td_pos_1 where id = 'B1'"));
            Assert.Equal(0.07m, SaleData.Scalar<decimal>(SaleData.Bill, "select je_yhzd from td_pos_1 where id = 'B1'"));
            Assert.Equal(0.07m, SaleData.Scalar<decimal>(SaleData.Bill, "select sum(je_yh_fp) from td_pos_2 where id_bill = 'B1'"));
            // The points rule gives the member 1 point for each whole yuan of 12.37.
            Assert.Equal(12m, SaleData.Scalar<decimal>(SaleData.Bill, "select jf_yd_mxtotal from td_pos_1 where id = 'B1'"));
            Assert.Equal("HY001", SaleData.Scalar<string>(SaleData.Bill, "select id_hy from td_pos_1 where id = 'B1'"));
            Assert.Equal("可乐特价", SaleData.Scalar<string>(SaleData.Bill, "select rulename_cx from td_pos_2 where id_bill = 'B1' and xh = 1"));
            // The member service took 12.30 off the card; the receipt line keeps the amount, the card
            // and the balance it answered.
            Assert.Equal(balance - 12.3m, Balance());
            Assert.Equal(12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je from td_pos_sk where id_bill = 'B1' and id_pay = 'CZK'"));
            Assert.Equal(balance - 12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je_ye from td_pos_sk where id_bill = 'B1'"));
            Assert.Equal("880001", SaleData.Scalar<string>(SaleData.Bill, "select membercard from td_pos_sk where id_bill = 'B1'"));
            Assert.Equal(1, SaleData.Scalar<int>(SaleData.Bill, "select count(*) from ts_exception where id_bill = 'B1'"));
            // The partner bill number takes the frxs_storesyscode.
            Assert.Equal("s88" + dh.Substring(3), SaleData.Scalar<string>(SaleData.Bill, "select bz from td_pos_1 where id = 'B1'"));
            // PosHandle reads the receipt line under td_pos_sk.
            var pares = JsonConvert.DeserializeAnonymousType(br.Data + "", new { head = new Td_Pos_1(), td_pos_sk = new Td_Pos_Sk() });
            Assert.Equal(12.3m, pares.head.je_ys);
            Assert.Equal("CZK", pares.td_pos_sk.id_pay);
        }

        [Fact]
        public void SavePos_ScannedCodeStaysUnpaid()
        {
            var lines = Cart(null, out string dh);

            var br = Pay(null, lines, dh, "B2", PayType.微信, "134500000000000001");

            // The shop's pay config is found by id_shop (shop_code holds the shop's code), so
            // the order reaches the gateway with the shop's merchant number; nobody pays it there.
            Assert.False(br.Success);
            Assert.Contains("订单未支付", string.Join(";", br.Message));
            Assert.Equal("1600000001", _backOffice.Server<string>("select mch_id from bo_pay_order where out_trade_no = @dh", new { dh }));
            Assert.Equal(0, SaleData.Scalar<int>(SaleData.Bill, "select count(*) from td_pos_sk where id_bill = 'B2'"));
        }

        /// <summary>
        /// Face pay as FrmPay runs it: the SDK's authinfo from the face-pay service (WxFacePayBLL),
        /// then SavePos charges the face code the camera gave; the stand-in pays only a face code that
        /// the test marked paid.
        /// </summary>
        [Fact]
        public void SavePos_FacePay_PaidOnlyWithAPaidFaceCode()
        {
            SaleData.Exec(SaleData.Main, @"insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('WXFACE', 'MU001', '微信刷脸', 11, 0, 0);
                insert into tb_pay_config (id, id_masteruser, id_shop, shop_code, flag_type, parmcode, parmvalue, flag_delete) values ('C3', 'MU001', 'SH001', '001', 5, 'pay_wx_mch_id_face', '1600000002', 0);");
            var auth = new WxFacePayBLL().GetAuthInfo("RAWDATA");
            Assert.True(auth.Success, string.Join(";", auth.Message));

            var lines = Cart(null, out string dh);
            Assert.False(Pay(null, lines, dh, "B3", PayType.WechatFace, "FACE-UNPAID").Success);
            Assert.Equal(0, SaleData.Scalar<int>(SaleData.Bill, "select count(*) from td_pos_sk where id_bill = 'B3'"));

            HttpUtil.Post(_backOffice.Url + "/test/setpaid", new Dictionary<string, string> { { "auth_code", "FACE-PAID" } }, 10000);
            lines = Cart(null, out dh);
            var br = Pay(null, lines, dh, "B4", PayType.WechatFace, "FACE-PAID");
            Assert.True(br.Success, string.Join(";", br.Message));
            Assert.Equal(12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je from td_pos_sk where id_bill = 'B4' and id_pay = 'WXFACE'"));
            Assert.Equal("1600000002", _backOffice.Server<string>("select mch_id from bo_pay_order where out_trade_no = @dh", new { dh }));
        }

        [Fact]
        public void SaveLs_CopiesTheBillToTheLedger()
        {
            var member = Member();
            var lines = Cart(member, out string dh);
            Assert.True(Pay(member, lines, dh, "B1").Success);

            Assert.True(new SavePosSelfBLL().SaveLs("B1").Success);
            // copied again, the bill replaces its ledger rows
            Assert.True(new SavePosSelfBLL().SaveLs("B1").Success);

            Assert.Equal(12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je_ys from td_ls_1 where id = 'B1'"));
            Assert.Equal(2, SaleData.Scalar<int>(SaleData.Bill, "select count(*) from td_ls_2 where id_bill = 'B1'"));
            Assert.Equal(12.3m, SaleData.Scalar<decimal>(SaleData.Bill, "select je from td_ls_sk where id_bill = 'B1'"));
            // With frxs_api 1 the bill is queued for the partner upload.
            Assert.Equal(1, SaleData.Scalar<int>(SaleData.Bill, "select count(*) from td_id_bill where id = 'B1'"));
        }

        [Fact]
        public void CheckData_ReceiptsMustMatchTheHead()
        {
            var member = Member();
            var lines = Cart(member, out string dh);
            Assert.True(Pay(member, lines, dh, "B1").Success);
            Assert.True(new SavePosSelfBLL().SaveLs("B1").Success);

            // The check reads the amounts as plain values, so matching amounts pass.
            var ok = new SavePosSelfBLL().CheckData("B1");
            Assert.True(ok.Success, string.Join(";", ok.Message));
            SaleData.Exec(SaleData.Bill, "update td_ls_sk set je = 12 where id_bill = 'B1'");
            Assert.False(new SavePosSelfBLL().CheckData("B1").Success);
        }

        /// <summary>
        /// Shop name, bill number, goods table, amount due, payment lines (with the change after them) and the promotion summary.
        /// </summary>
        private const string Template = @"[{""rows"":[
            {""blankNumber"":0,""showLine"":true,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{shop_name}"",""label"":""门店名称"",""user_label"":"""",""valueStyle"":{""fontSize"":""2"",""align"":""center"",""fontWeight"":""bold""}}]},
            {""blankNumber"":0,""showLine"":false,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{dh}"",""label"":""订单号"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]},
            {""blankNumber"":0,""showLine"":true,""components"":[{""type"":""gridShowChildren"",""isShow"":true,""label"":""商品"",
                ""thead"":{""tableRowSet"":[{""columnSet"":[{""isShow"":true,""value"":""商品"",""width"":""40"",""valueStyle"":{""fontSize"":""1"",""align"":""left""}},{""isShow"":true,""value"":""数量"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""left""}},{""isShow"":true,""value"":""单价"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""left""}},{""isShow"":true,""value"":""金额"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""right""}}]}]},
                ""tbody"":{""tableRowSet"":[{""columnSet"":[{""isShow"":true,""placeholder"":""#{good_name}"",""width"":""40"",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}},{""isShow"":true,""placeholder"":""#{sl}"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}},{""isShow"":true,""placeholder"":""#{dj}"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}},{""isShow"":true,""placeholder"":""#{je}"",""width"":""20"",""valueStyle"":{""fontSize"":""1"",""align"":""right"",""fontWeight"":""""}}]}]}}]},
            {""blankNumber"":0,""showLine"":false,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{je_ys}"",""label"":""应收"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]},
            {""blankNumber"":0,""showLine"":false,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{je_zfxj_detail}"",""label"":""付款明细"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}},
                {""type"":""text"",""isShow"":true,""placeholder"":""#{je_zfzl_detail}"",""label"":""找零"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]},
            {""blankNumber"":0,""showLine"":false,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{je_cxmj_detail}"",""label"":""促销明细"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]}
        ]}]";

        /// <summary>
        /// Prints as PosHandle does (head and receipt line parsed from SavePos's result) and gives the
        /// height of the receipt file written.
        /// </summary>
        private static int Print(Td_Pos_1 head, List<Line> lines, List<Td_Pos_Sk> sks, Member member, string template_id)
        {
            string folder = SaleData.Dir("Receipts");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            var result = new PrinterBLL().Print_Zzsy(new Hashtable
            {
                { "head", head }, { "lines", lines }, { "sks", sks }, { "member", member }, { "dh", sks.FirstOrDefault()?.dh_pay ?? "" },
                { "template_id", template_id }, { "printerName", "" }
            });
            Assert.Empty(result.Message);
            using (var image = Image.FromFile(Assert.Single(Directory.GetFiles(folder, "receipt_*.png"))))
            {
                return image.Height;
            }
        }

        [Fact]
        public void Receipt_TemplateLayout_WithPaymentAndPromotion()
        {
            var member = Member();
            var lines = Cart(member, out string dh);
            var br = Pay(member, lines, dh, "B1");
            var pares = JsonConvert.DeserializeAnonymousType(br.Data + "", new { head = new Td_Pos_1(), td_pos_sk = new Td_Pos_Sk() });
            PublicUtil._Print_Templates = new List<Ts_Print_Template> { new Ts_Print_Template { Id = "T1", Size = 58, Attribute = Template, Count = 1 } };

            int full = Print(pares.head, lines, new List<Td_Pos_Sk> { pares.td_pos_sk }, member, "T1");
            // The promotion summary groups by the name pricing sets (cx_rule_name), so it
            // prints; without it, and then without the payment line, the receipt is shorter.
            lines.ForEach(t => t.cx_rule_name = "");
            int noPromotion = Print(pares.head, lines, new List<Td_Pos_Sk> { pares.td_pos_sk }, member, "T1");
            int neither = Print(pares.head, lines, new List<Td_Pos_Sk>(), member, "T1");
            Assert.True(full > noPromotion && noPromotion > neither, $"{full} {noPromotion} {neither}");
        }

        /// <summary>
        /// The stored-value balance alone (with its regular and bonus parts under it).
        /// </summary>
        private const string BalanceTemplate = @"[{""rows"":[{""blankNumber"":0,""showLine"":false,""components"":[{""type"":""text"",""isShow"":true,""placeholder"":""#{je_qm_czk}"",""label"":""储值卡余额"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]}]}]";

        /// <summary>
        /// The receipt file's bytes, printed with the balance template.
        /// </summary>
        private static byte[] PrintedBalance(Td_Pos_1 head, List<Line> lines, Td_Pos_Sk sk, Member member)
        {
            PublicUtil._Print_Templates = new List<Ts_Print_Template> { new Ts_Print_Template { Id = "T2", Size = 58, Attribute = BalanceTemplate, Count = 1 } };
            Print(head, lines, new List<Td_Pos_Sk> { sk }, member, "T2");
            return File.ReadAllBytes(Directory.GetFiles(SaleData.Dir("Receipts"), "receipt_*.png").Single());
        }

        [Fact]
        public void Receipt_TemplateLayout_PrintsTheBalanceAfterThePayment()
        {
            var before = Member();
            var member = Member();
            var lines = Cart(member, out string dh);
            var pares = JsonConvert.DeserializeAnonymousType(Pay(member, lines, dh, "B1").Data + "", new { head = new Td_Pos_1(), td_pos_sk = new Td_Pos_Sk() });

            // SavePos gives the member (the one PosHandle prints with) the balance the member
            // service answered, so the receipt prints as for the member looked up after the payment.
            byte[] after = PrintedBalance(pares.head, lines, pares.td_pos_sk, Member());
            Assert.Equal(after, PrintedBalance(pares.head, lines, pares.td_pos_sk, member));
            Assert.NotEqual(after, PrintedBalance(pares.head, lines, pares.td_pos_sk, before));
        }

        /// <summary>
        /// The shop's address, then its name.
        /// </summary>
        private const string AddressTemplate = @"[{""rows"":[{""blankNumber"":0,""showLine"":false,""components"":[
            {""type"":""text"",""isShow"":true,""placeholder"":""#{shop_address}"",""label"":""门店地址"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}},
            {""type"":""text"",""isShow"":true,""placeholder"":""#{shop_name}"",""label"":""门店名称"",""user_label"":"""",""valueStyle"":{""fontSize"":""1"",""align"":""left"",""fontWeight"":""""}}]}]}]";

        [Fact]
        public void Receipt_TemplateLayout_ShopWithoutAddress()
        {
            PublicUtil._Print_Templates = new List<Ts_Print_Template> { new Ts_Print_Template { Id = "T3", Size = 58, Attribute = AddressTemplate, Count = 1 } };
            int withAddress = Print(new Td_Pos_1(), new List<Line>(), new List<Td_Pos_Sk>(), null, "T3");
            // Without an address only the shop's name prints (Print checks that no error was reported).
            SaleData.Exec(SaleData.Main, "update tb_shop set address = null");
            Assert.True(Print(new Td_Pos_1(), new List<Line>(), new List<Td_Pos_Sk>(), null, "T3") < withAddress);
        }

        [Fact]
        public void Receipt_FixedLayout()
        {
            var member = Member();
            var lines = Cart(member, out string dh);
            var pares = JsonConvert.DeserializeAnonymousType(Pay(member, lines, dh, "B1").Data + "", new { head = new Td_Pos_1(), td_pos_sk = new Td_Pos_Sk() });

            Assert.True(Print(pares.head, lines, new List<Td_Pos_Sk> { pares.td_pos_sk }, member, "") > 300);
        }

        [Fact]
        public void Settlement_GiftFoundByItsShopGoodsId()
        {
            // Buy 2 of SP1 and take 1 of the shop goods G9 free; G9 is no id_sp of any goods.
            SaleData.Exec(SaleData.Main, @"insert into tb_promote (id, id_masteruser, id_bill, dh, xh, style, preferential, id_object, id_hyfl, condition_1, result_1, result_2, id_object_largess, day_b, day_e, flag_stop, flag_delete) values ('r2', 'MU001', 'B2', 'CX2', 1, 'dp', 'zs', 'SP1', '0', 2, 0, 1, 'G9', '2000-01-01', '2099-12-31', 0, 0);
                insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('s2', 'MU001', 'B2', '0', 0);
                insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, flag_delete, nlast) values ('G9', 'MU001', 'SH001', 'SP9', '00009', '纸巾', '6900000000099', '包', 3, 0, 1);");
            var lines = new List<Line> { new Line { xh = 1, id_sp = "SP1", id_shopsp = "G1", mc = "可乐", sl = 2, dj = 10, dj_ls = 10, zk = 1 } };

            // The second look-up finds the gift by its shop goods id (tb_shopsp.id).
            var result = new PriceFactory().Create().Execute(null, ref lines, true);

            var gift = Assert.Single(Assert.Single((List<Largess>)result.Data).LargessDetails);
            Assert.Equal("6900000000099", gift.barcode);
        }
    }
}
