using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Model;
using Utility;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// Checks on the sale screens, each through the screen itself (its own
    /// handlers, raised as a tap, a scan or a key does), in a signed-in till at the stand-in.
    /// </summary>
    public class SaleScreenTests : IClassFixture<TillFixture>
    {
        private readonly TillFixture _till;

        public SaleScreenTests(TillFixture till)
        {
            _till = till;
            till.Screens.Restore(till.BackOffice.Url, till.BackOffice.DataFile);
        }

        private string Run(Func<string> work) => _till.Screens.Run(work);

        /// <summary>
        /// Crisps SP003 (buy 2, take a chewing gum SP004 free) and cola SP001 in the till
        /// </summary>
        private const string Goods = @"insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, dj_hy, flag_state, flag_delete) values
                ('SSP001', 'MU001', 'SH001', 'SP001', '00001', '可口可乐330ml', '6901000000011', '罐', 3, 2.8, 1, 0),
                ('SSP003', 'MU001', 'SH001', 'SP003', '00003', '原味薯片70g', '6901000000035', '袋', 7.5, 7, 1, 0),
                ('SSP004', 'MU001', 'SH001', 'SP004', '00004', '薄荷口香糖', '6901000000042', '条', 1.5, 1.5, 1, 0);
            insert into tb_promote (id, id_masteruser, id_bill, dh, xh, style, preferential, id_object, id_hyfl, condition_1, result_1, result_2, id_object_largess, day_b, day_e, flag_stop, flag_delete) values
                ('PR002', 'MU001', 'CX002', 'CX002', 1, 'dp', 'zs', 'SP003', '0', 2, 0, 1, 'SSP004', '2020-01-01', '2099-12-31', 0, 0);
            insert into tb_promote_shop (id, id_masteruser, id_bill, id_shop, flag_delete) values ('PRS002', 'MU001', 'CX002', '0', 0);";

        /// <summary>
        /// The main screen's cart (built as FrmMain_Load does; the screen is not loaded, its Load
        /// starts the uploads) with the scanned codes
        /// </summary>
        private static FlowLayoutPanel Cart(FrmMain main, params string[] codes)
        {
            TillScreens.Exec("yposmain", Goods);
            var container = TillScreens.Field<FlowLayoutPanel>(main, "container");
            BuildControls._pagesize = 5;
            BuildControls.Build(container);
            foreach (string code in codes)
            {
                TillScreens.Scan(main, code);
            }
            return container;
        }

        /// <summary>
        /// Pay: the gift taken in FrmLargess goes into the cart, then FrmPay is left for the cart. The
        /// prompts are driven on, and the one asking to remove a line is confirmed.
        /// </summary>
        private static void TakeTheGift(FrmMain main)
        {
            bool back = false;
            TillScreens.Drive(form =>
            {
                TillScreens.Raise(form.Controls.Find("btnAdd", true).First());
                TillScreens.Raise(TillScreens.Labelled(form, "去支付"));
                return true;
            }, form =>
            {
                form.Close();
                return back = true;
            });
            TillScreens.Raise(TillScreens.Field<Label>(main, "btnPayment"));
            TillScreens.Until(() => back && !Application.OpenForms.OfType<FrmPay>().Any());
            TillScreens.Confirm.Add("确定要从购物车移除该商品吗");
            TillScreens.Drive();
        }

        private static string Names(FlowLayoutPanel container) => string.Join(",", ((List<Line>)container.Tag).Select(t => t.mc.Substring(0, 2)));

        /// <summary>
        /// After a delete with a gift in the cart (a new list in container.Tag), page down pages
        /// through the new list and the deleted line stays deleted.
        /// </summary>
        [Fact]
        public void MainCart_DeleteWithAGift_PageDownKeepsTheLineDeleted()
        {
            string seen = Run(() =>
            {
                using (var main = new FrmMain())
                {
                    var container = Cart(main, "6901000000035", "6901000000035", "6901000000011", "6901000000011", "6901000000011", "6901000000011");
                    TakeTheGift(main);
                    string before = Names(container);
                    // delete the last cola (the first card of the last page), then page down
                    TillScreens.Raise(container.Controls[0].Controls.Find("sc", false).Single());
                    TillScreens.Raise(TillScreens.Field<Label>(main, "PageDown"));
                    return before + "|" + Names(container);
                }
            });
            Assert.Equal("原味,原味,可口,可口,可口,可口,薄荷|原味,原味,可口,可口,可口", seen);
        }

        /// <summary>
        /// A cart emptied by a delete with a gift in it is cancelled without asking to confirm.
        /// </summary>
        [Fact]
        public void MainCart_DeleteWithAGift_CancelOfTheEmptiedCartAsksNothing()
        {
            string seen = Run(() =>
            {
                using (var main = new FrmMain())
                {
                    var container = Cart(main, "6901000000035");
                    TillScreens.Raise(container.Controls[0].Controls.Find("btnAdd", false).Single());
                    TakeTheGift(main);
                    string before = Names(container);
                    TillScreens.Raise(container.Controls[0].Controls.Find("sc", false).Single());
                    TillScreens.Raise(TillScreens.Field<Label>(main, "btnCancelled"));
                    return before + "|" + Names(container) + "|" + string.Join("|", TillScreens.Prompts.Select(t => t.Substring(0, 4)));
                }
            });
            Assert.Equal("原味,薄荷||确定要从", seen);
        }

        /// <summary>
        /// A code shorter than Setting.ini [Barcode] Length, a web address and a code that neither
        /// the till nor the back office knows each get their own message.
        /// </summary>
        [Fact]
        public void MainScan_ShortWebAndUnknownCodesEachGetTheirMessage()
        {
            string seen = Run(() =>
            {
                new IniUtil(PublicUtil.SettingIni).SetValue("Barcode", "Length", "8");
                using (var main = new FrmMain())
                {
                    TillScreens.Drive();
                    foreach (string code in new[] { "6901", "http://127.0.0.1/sp/1", "6909999999994" })
                    {
                        TillScreens.Scan(main, code);
                    }
                }
                return string.Join("|", TillScreens.Prompts);
            });
            Assert.Equal("条码不完整，请重新扫描|您可能扫描到商品二维码\r\n请对准商品条形码进行扫描|未录入此条码(6909999999994)取消确认", seen);
        }

        /// <summary>
        /// A member without a name (the member service allows one) logs in on the main screen: the
        /// cart takes the member's price, and the member button shows no name.
        /// </summary>
        [Fact]
        public void MemberLogin_MemberWithoutANameGetsTheMemberPrice()
        {
            string seen = Run(() =>
            {
                TillScreens.Scalar<long>("server", "update tb_hy set name = null where id = 'HY001'; select changes()");
                try
                {
                    using (var main = new FrmMain())
                    {
                        var cart = (List<Line>)Cart(main, "6901000000035").Tag;
                        TillScreens.Drive(form =>
                        {
                            TillScreens.Field<TextBoxEx>(form, "txtTextBox").Value = "13800000001";
                            TillScreens.Raise(TillScreens.Field<Label>(form, "comfirm"));
                            return true;
                        });
                        TillScreens.Raise(TillScreens.Field<Label>(main, "btnMember"));
                        TillScreens.Until(() => cart[0].je_ys == 7);
                        return cart[0].je_ys + "|" + TillScreens.Field<Label>(main, "btnMember").Text.Trim();
                    }
                }
                finally
                {
                    TillScreens.Scalar<long>("server", "update tb_hy set name = '张三' where id = 'HY001'; select changes()");
                }
            });
            Assert.Equal("7|", seen);
        }

        /// <summary>
        /// A member search with several matches (two phones ending 0001) is a list: FrmMember and
        /// FrmPayStored both say so.
        /// </summary>
        [Fact]
        public void MemberSearch_SeveralMatches_FrmMemberAndFrmPayStoredSaySo()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", @"insert into tb_hyfl (id, id_masteruser, bm, mc, flag_delete) values ('HF01', 'MU001', '01', '普通会员', 0);
                    insert into tb_hy (id, id_masteruser, id_shop, id_hyfl, membercard, phone, name, flag_stop, flag_delete) values
                        ('HY001', 'MU001', 'SH001', 'HF01', '880001', '13800000001', '张三', 0, 0),
                        ('HY002', 'MU001', 'SH001', 'HF01', '880002', '13900000001', '李四', 0, 0);");
                Func<string, Func<Form, bool>> search = box => form =>
                {
                    TillScreens.Field<TextBoxEx>(form, box).Value = "0001";
                    TillScreens.Raise(TillScreens.Field<Label>(form, "comfirm"));
                    return true;
                };
                Func<Form, bool> answered = form =>
                {
                    if (TillScreens.Prompts.Count == 0)
                    {
                        return false;
                    }
                    form.Close();
                    return true;
                };
                using (var member = new FrmMember())
                {
                    TillScreens.Drive(search("txtTextBox"), answered);
                    member.ShowDialog();
                }
                string first = string.Join("|", TillScreens.Prompts);
                TillScreens.Prompts.Clear();
                using (var stored = new FrmPayStored(null, new List<Line>()))
                {
                    TillScreens.Drive(search("txtAccount"), answered);
                    stored.ShowDialog();
                }
                return first + "|" + string.Join("|", TillScreens.Prompts);
            });
            Assert.Equal("查询到多个会员信息|查询到多个会员信息取消确认", seen);
        }

        /// <summary>
        /// A second Enter on FrmPayStored while the first payment runs starts no second payment: the
        /// member pays once and sees one result.
        /// </summary>
        [Fact]
        public void StoredPay_EnterAgainWhileThePaymentRunsPaysOnce()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", Goods + "insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('CZK', 'MU001', '储值卡', 3, 0, 0);");
                long flows = TillScreens.Scalar<long>("server", "select count(*) from bo_hy_flow");
                int finished = 0;
                var lines = new List<Line> { (Line)new BLL.CodeSpBLL().Execute("6901000000011").Data };
                using (var stored = new FrmPayStored(null, lines))
                {
                    stored.Show();
                    TillScreens.Drive(form =>
                    {
                        finished += form is FrmPayFinnish ? 1 : 0;
                        form.Close();
                        return false;
                    });
                    TillScreens.Field<TextBoxEx>(stored, "txtAccount").Value = "13800000001";
                    TillScreens.Field<TextBoxEx>(stored, "txtPwd").Value = "666666";
                    var enter = stored.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    enter.Invoke(stored, new object[] { new Message(), Keys.Return });
                    enter.Invoke(stored, new object[] { new Message(), Keys.Return });
                    TillScreens.Until(() => !stored.Controls.OfType<MaskPanel>().Any());
                }
                return finished + " " + (TillScreens.Scalar<long>("server", "select count(*) from bo_hy_flow") - flows) + " " + string.Join("|", TillScreens.Prompts);
            });
            Assert.Equal("1 1 ", seen);
        }

        /// <summary>
        /// FrmAuthority's keypad types into the code box from the start, and a quick second tap on a
        /// key (a double click) types it again.
        /// </summary>
        [Fact]
        public void AuthorityKeypad_TypesWithoutATapOnTheBox_AndTakesQuickTaps()
        {
            string seen = Run(() =>
            {
                string typed = null;
                using (var authority = new FrmAuthority())
                {
                    TillScreens.Drive(form =>
                    {
                        var keypad = form.Controls.OfType<UCNumKeyboard>().Single();
                        TillScreens.Raise(TillScreens.Labelled(keypad, "7"));
                        TillScreens.Raise(TillScreens.Labelled(keypad, "0"));
                        TillScreens.Raise(TillScreens.Labelled(keypad, "0"), "OnDoubleClick");
                        typed = TillScreens.Field<TextBoxEx>(form, "txtTextBox").Value;
                        form.Close();
                        return true;
                    });
                    authority.ShowDialog();
                }
                return typed;
            });
            Assert.Equal("700", seen);
        }

        /// <summary>
        /// A paid stored-value sale (as FrmPayStored hands it to PosHandle) with the door after the sale
        /// switched on and the door service failing still reaches the ledger.
        /// </summary>
        [Fact]
        public void PaidSale_AFailedDoorCallStillFinishesTheSale()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", Goods + @"insert into ts_parm_shop (id, id_masteruser, id_shop, parmcode, parmvalue) values ('PS01', 'MU001', '0', 'iskt_self_opendoor', '1');
                    insert into tb_pay (id, id_masteruser, mc, flag_type, flag_stop, flag_delete) values ('CZK', 'MU001', '储值卡', 3, 0, 0);
                    update ts_local set value = @url where bm = 'selftstoreserviceadress';", new { url = TillScreens.Url + "/nodoor" });
                var member = (Member)new BLL.MemberBLL().Search("13800000001").Data;
                var lines = new List<Line> { (Line)new BLL.CodeSpBLL().Execute("6901000000011").Data };
                lines[0].xh = 1;
                new BLL.PriceFactory().Create().Execute(member, ref lines, false);
                new BLL.SkLsSelfBLL().PreSk(member, ref lines);
                var br = new PosHandle().GoPay(member, lines, Model.Enums.PayType.储值, string.Empty, string.Empty, EncryptUtil.Md5("666666"));
                return br.Success + " " + TillScreens.Scalar<int>("yposbill", "select count(*) from td_ls_1") + " " + TillScreens.Scalar<int>("yposbill", "select count(*) from ts_exception");
            });
            Assert.Equal("True 1 0", seen);
        }

        /// <summary>
        /// The first store verification on FrmLogin fetches the receipt templates (PrinterBLL prints with them).
        /// </summary>
        [Fact]
        public void LoginVerify_FetchesTheReceiptTemplates()
        {
            string seen = Run(() =>
            {
                PublicUtil._Print_Templates = null;
                using (var login = new FrmLogin(false))
                {
                    login.Show();
                    TillScreens.Drive();
                    login.txtShopName.Text = "demo";
                    TillScreens.Field<TextBox>(login, "txtShopPwd").Text = "888888";
                    TillScreens.Raise(login.Controls.Find("btnVerify", true).Single());
                    TillScreens.Until(() => login.Controls.Find("verify_shop", true).Single().Visible);
                }
                return string.Join(",", PublicUtil._Print_Templates?.Select(t => t.Id) ?? new string[0]);
            });
            Assert.Equal("100", seen);
        }
    }
}
