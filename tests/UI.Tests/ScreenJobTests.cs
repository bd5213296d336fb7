using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BLL;
using Model;
using QRCoder;
using Utility;
using Xunit;

// The tests share the till's folder and forms open one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UI.Tests
{
    /// <summary>
    /// The jobs of the dialogs, each through the till's screen that opens it (its own
    /// handler, raised as a tap or key does), in a signed-in till at the stand-in (TillFixture).
    /// </summary>
    public class ScreenJobTests : IClassFixture<TillFixture>
    {
        private readonly TillFixture _till;

        public ScreenJobTests(TillFixture till)
        {
            _till = till;
            till.Screens.Restore(till.BackOffice.Url, till.BackOffice.DataFile);
        }

        private string Run(Func<string> work) => _till.Screens.Run(work);

        /// <summary>
        /// The login screen's keypad types into the box that has the focus, and 删除 takes a digit back.
        /// </summary>
        [Fact]
        public void Login_KeypadTypesIntoTheFocusedBox()
        {
            string seen = Run(() =>
            {
                using (var login = new FrmLogin(true))
                {
                    login.Show();
                    var keypad = login.Controls.OfType<UCNumKeyboard>().Single();
                    login.ActiveControl = login.txtUserName;
                    foreach (string key in new[] { "1", "0", "0", "2", "删除", "1" })
                    {
                        TillScreens.Raise(TillScreens.Labelled(keypad, key));
                    }
                    login.ActiveControl = login.txtUserPwd;
                    TillScreens.Raise(TillScreens.Labelled(keypad, "9"));
                    return login.txtUserName.Text + "/" + login.txtUserPwd.Text;
                }
            });
            Assert.Equal("1001/9", seen);
        }

        /// <summary>
        /// A login keeps the cashier and the password for the auto start (Program reads them back),
        /// the password protected anew each time: two logins with one password keep two values.
        /// </summary>
        [Fact]
        public void Login_KeepsTheProtectedPasswordForTheAutoStart()
        {
            string seen = Run(() =>
            {
                var keys = new List<string>();
                using (var login = new FrmLogin(true))
                {
                    login.Show();
                    TillScreens.Drive();
                    var button = TillScreens.Field<Label>(login, "btnLogin");
                    for (int i = 0; i < 2; i++)
                    {
                        login.txtUserName.Text = "1001";
                        login.txtUserPwd.Text = "654321";
                        TillScreens.Raise(button);
                        TillScreens.Until(() => button.Text == "登录");
                        keys.Add(new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "Key"));
                    }
                }
                return (keys[0] == keys[1]) + " " + string.Join(" ", keys.Select(k => k.Split('|')[0] + "/" + k.Split('|')[1].MD5Decrypt()));
            });
            Assert.Equal("False 1001/654321 1001/654321", seen);
        }

        /// <summary>
        /// A second tap (or Enter) while the store verification or the login runs starts no second one.
        /// </summary>
        [Fact]
        public void Login_SecondTapWhileItRunsStartsNothing()
        {
            string seen = Run(() =>
            {
                foreach (bool verified in new[] { false, true })
                {
                    using (var login = new FrmLogin(verified))
                    {
                        login.Show();
                        TillScreens.Drive();
                        TillScreens.Field<TextBox>(login, verified ? "txtUserName" : "txtShopName").Text = verified ? "1001" : "demo";
                        TillScreens.Field<TextBox>(login, verified ? "txtUserPwd" : "txtShopPwd").Text = "000000";
                        var button = TillScreens.Field<Label>(login, verified ? "btnLogin" : "btnVerify");
                        string idle = button.Text;
                        TillScreens.Raise(button);
                        TillScreens.Raise(button);
                        TillScreens.Until(() => button.Text == idle);
                        DateTime settled = DateTime.Now.AddSeconds(2);
                        TillScreens.Until(() => DateTime.Now > settled);
                    }
                }
                return string.Join("|", TillScreens.Prompts);
            });
            Assert.Equal("账号或验证码错误取消确认|密码错误取消确认", seen);
        }

        /// <summary>
        /// When the login's download fails with an error, the login screen stays with the error
        /// shown instead of going on to the sale screen.
        /// </summary>
        [Fact]
        public void Login_FailedInitStaysOnTheLoginScreen()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", "drop table ts_project_receive");
                using (var login = new FrmLogin(true))
                {
                    login.Show();
                    TillScreens.Drive();
                    login.txtUserName.Text = "1001";
                    login.txtUserPwd.Text = "123456";
                    var button = TillScreens.Field<Label>(login, "btnLogin");
                    TillScreens.Raise(button);
                    TillScreens.Until(() => login.DialogResult == DialogResult.OK || button.Text == "登录");
                    return login.DialogResult + " " + TillScreens.Prompts.Count(p => p.StartsWith("初始化失败"));
                }
            });
            Assert.Equal("None 1", seen);
        }

        /// <summary>
        /// The server address prompt's close icon closes it without saving the typed address.
        /// </summary>
        [Fact]
        public void ServerPrompt_CloseIconSavesNothing()
        {
            string seen = Run(() =>
            {
                using (var host = new FrmHost())
                {
                    host.Show();
                    TillScreens.Field<TextBoxEx>(host, "txtServiceAddress").Value = "127.0.0.1:1";
                    TillScreens.Raise(TillScreens.Field<Label>(host, "label1"));
                    string url = new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "Url");
                    PublicUtil.SSOUrl = TillScreens.Url;
                    return host.Visible + " " + url.Replace(TillScreens.Url, "URL");
                }
            });
            Assert.Equal("False URL", seen);
        }

        /// <summary>
        /// The login screen's gear opens FrmSetting, which saves the settings to ts_local, where the
        /// till reads them (FrmMain: self_set_barcode, self_set_autocancel; SelfStoreBLL: the store url;
        /// FrmPay: facepay_wx_is_link).
        /// </summary>
        [Fact]
        public void LoginGear_FrmSettingSavesTheTillSettings()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", "insert into ts_local (bm, value) values ('self_set_barcode', '1'), ('self_set_autocancel', '120')");
                using (var login = new FrmLogin(true))
                {
                    login.Show();
                    TillScreens.Drive(form =>
                    {
                        TillScreens.Field<CheckBoxEx>(form, "chkBarcode").Value = false;
                        TillScreens.Field<TextBoxEx>(form, "txtAutoCancel").Value = "45";
                        TillScreens.Field<TextBoxEx>(form, "txtStoreUrl").Value = TillScreens.Url + "/self";
                        TillScreens.Field<CheckBoxEx>(form, "chkFacePay").Value = true;
                        TillScreens.Raise(TillScreens.Labelled(form, "保存"));
                        return true;
                    });
                    TillScreens.Raise(login.Controls.Find("btnSetting", true).Single());
                }
                var local = new Ts_LocalBLL();
                return string.Join("|", TillScreens.Prompts.Concat(new[] { "self_set_barcode", "self_set_autocancel", "selftstoreserviceadress", "facepay_wx_is_link" }
                    .Select(bm => local.Get().Single(t => t.bm == bm).value.Replace(TillScreens.Url, "URL"))));
            });
            // the switch that FrmPay's 刷脸支付 button reads is saved too
            Assert.Equal("保存成功|0|45|URL/self|1", seen);
        }

        /// <summary>
        /// Double-clicking the main screen's logo opens FrmLogout, which refuses a wrong password
        /// (AuthenMgrBLL.Logout) and stays open with the box cleared.
        /// </summary>
        [Fact]
        public void MainLogo_FrmLogoutRefusesAWrongPassword()
        {
            string seen = Run(() =>
            {
                string left = null;
                using (var main = new FrmMain())
                {
                    TillScreens.Drive(form =>
                    {
                        TillScreens.Field<TextBoxEx>(form, "txtPwd").Value = "654321";
                        TillScreens.Raise(TillScreens.Labelled(form, "确认退出"));
                        return true;
                    }, form =>
                    {
                        left = TillScreens.Field<TextBoxEx>(form, "txtPwd").Value;
                        form.Close();
                        return true;
                    });
                    TillScreens.Raise(TillScreens.Field<Label>(main, "lblLogo"), "OnDoubleClick");
                }
                return string.Join("|", TillScreens.Prompts) + "|" + left;
            });
            Assert.Equal("密码错误！|", seen);
        }

        /// <summary>
        /// The main screen's top-left label opens FrmEDI, whose upload sends the finished bill to the
        /// stand-in and archives it in the *c tables; Ctrl+F11 opens FrmResend, which sends the archived
        /// bill again.
        /// </summary>
        [Fact]
        public void MainHiddenKeys_FrmEdiUploadsTheFinishedBill_FrmResendSendsItAgain()
        {
            string seen = Run(() =>
            {
                long uploads = TillScreens.Scalar<long>("server", "select count(*) from bo_bill_upload");
                string rq = DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss");
                TillScreens.Exec("yposbill", @"insert into td_ls_1 (id, id_shop, rq, je_mxtotal, je_ys) values ('B1', 'SH001', @rq, 10, 10);
                    insert into td_ls_2 (id, id_shop, id_bill, xh, sl, je) values ('B1-1', 'SH001', 'B1', 1, 1, 10);
                    insert into td_ls_sk (id, id_shop, id_bill, xh, id_pay, je) values ('B1-1', 'SH001', 'B1', 1, 'WX', 10);", new { rq });
                var results = new List<string>();
                Func<string, Func<Form, bool>> press = button => form =>
                {
                    TillScreens.Raise(TillScreens.Labelled(form, button));
                    return true;
                };
                Func<Form, bool> done = form =>
                {
                    string result = TillScreens.Field<Label>(form, "lblResult").Text;
                    if (result.StartsWith("正在"))
                    {
                        return false;
                    }
                    results.Add(result);
                    form.Close();
                    return true;
                };
                using (var main = new FrmMain())
                {
                    TillScreens.Drive(press("立即上传"), done);
                    TillScreens.Raise(TillScreens.Field<Label>(main, "btnEDI"), "OnDoubleClick");
                    results.Add(TillScreens.Scalar<long>("yposbill", "select count(*) from td_ls_1") + " " + TillScreens.Scalar<string>("yposbill", "select id from td_ls_1c"));

                    TillScreens.Drive(press("开始重传"), done);
                    var key = new Message();
                    main.GetType().GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(main, new object[] { key, Keys.Control | Keys.F11 });
                }
                results.Add(TillScreens.Scalar<long>("server", "select count(*) from bo_bill_upload") - uploads + " uploads");
                return string.Join("|", results.Concat(TillScreens.Prompts));
            });
            Assert.Equal("上传完成|0 B1|重传完成|2 uploads", seen);
        }

        /// <summary>
        /// The main screen's bag button opens FrmSettingPrint with the shop's bags; the chosen one comes
        /// back through TransfEvent and goes into the cart.
        /// </summary>
        [Fact]
        public void MainBag_FrmSettingPrintGivesTheChosenBag()
        {
            string seen = Run(() =>
            {
                TillScreens.Exec("yposmain", @"insert into ts_parm_shop (id, id_masteruser, id_shop, parmcode, parmvalue) values
                        ('G1', 'MU001', 'SH001', 'zzjzgwd', '6909000000012'), ('G2', 'MU001', 'SH001', 'zzjxgwd', '6909000000029');
                    insert into tb_shopsp (id, id_masteruser, id_shop, id_sp, bm, mc, barcode, dw, dj_ls, dj_hy, flag_state, flag_delete) values
                        ('SP-M', 'MU001', 'SH001', 'SP-M', 'M', '中购物袋', '6909000000012', '个', 0.3, 0.3, 1, 0),
                        ('SP-S', 'MU001', 'SH001', 'SP-S', 'S', '小购物袋', '6909000000029', '个', 0.2, 0.2, 1, 0);");
                using (var main = new FrmMain())
                {
                    // FrmMain_Load sets the cart's page size before a scan can reach the cart; the
                    // main screen is not loaded here (its Load starts the background uploads).
                    BuildControls._pagesize = 5;
                    TillScreens.Drive(form =>
                    {
                        TillScreens.Raise(TillScreens.Labelled(form, "小购物袋"));
                        return true;
                    });
                    TillScreens.Raise(TillScreens.Field<Label>(main, "btnBag"));
                    return string.Join("|", TillScreens.Field<List<Line>>(main, "lines").Select(t => t.barcode).Concat(TillScreens.Prompts));
                }
            });
            Assert.Equal("6909000000029", seen);
        }

        /// <summary>
        /// The welcome screen's leave button opens FrmShopLeave, which shows the QR code whose content
        /// SelfStoreBLL.GetQRCode got from the self-store service.
        /// </summary>
        [Fact]
        public void MainLeave_FrmShopLeaveShowsTheDoorQrCode()
        {
            string seen = Run(() =>
            {
                Image shown = null;
                using (var main = new FrmMain())
                {
                    TillScreens.Drive(form =>
                    {
                        shown = TillScreens.Field<PictureBox>(form, "picQRCode").Image;
                        if (shown == null)
                        {
                            return false;
                        }
                        form.Close();
                        return true;
                    });
                    TillScreens.Raise(TillScreens.Field<Label>(main, "btnSmld"));
                }
                if (shown == null)
                {
                    return string.Join("|", TillScreens.Prompts);
                }
                // the content the self-store service gave, drawn as a QR code
                string content = TillScreens.Scalar<string>("server", "select detail from bo_door_log where kind = 'qrcode' order by id desc limit 1");
                using (var generator = new QRCodeGenerator())
                using (var data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
                {
                    var drawn = Image.FromStream(new MemoryStream(new PngByteQRCode(data).GetGraphic(20)));
                    bool same = Modules(drawn) == Modules(shown);
                    return content.Replace(TillScreens.Url, "URL").Split('&')[0] + (same ? " shown" : " not shown");
                }
            });
            Assert.Equal("URL/selfstore/door?id_shop=SH001 shown", seen);
        }

        /// <summary>
        /// The dark and light modules of a QR code drawn 20 pixels to the module
        /// </summary>
        private static string Modules(Image image)
        {
            using (var bitmap = new Bitmap(image))
            {
                var modules = new System.Text.StringBuilder();
                for (int y = 10; y < bitmap.Height; y += 20)
                {
                    for (int x = 10; x < bitmap.Width; x += 20)
                    {
                        modules.Append(bitmap.GetPixel(x, y).GetBrightness() < 0.5 ? '1' : '0');
                    }
                }
                return modules.ToString();
            }
        }
    }
}
