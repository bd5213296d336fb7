/*
 * Drives a two-step login screen. Store verification on the verify_user panel hands off, through
 * SwitchPanel(true), to cashier login on the verify_shop panel. Verify_Click and Login_Click each
 * run their AuthenMgrBLL check on a thread-pool task and return to the UI thread before touching
 * controls. A successful login starts Init, whose BackgroundWorker runs InitBLL.Init and sets
 * DialogResult to OK when done, which is how the caller learns the login finished. The static
 * remeberme flag is shared by every instance and decides whether the username is saved.
 * ProcessCmdKey sends Enter to whichever submit handler belongs to the visible panel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Model.Enums;
using UI.Properties;
using Utility;
using Model;
using EDI;
using BLL;

namespace UI
{
    /// <summary>
    /// 登录验证窗口
    /// 收银员        ：输入账号和密码（如果只配置一家门店则不用输入门店名称和门店验证码）
    /// 商户（号）/总部：输入账号和密码；输入门店名称和门店验证码
    /// </summary>
    public partial class FrmLogin : FrmBase
    {
        /// <summary>
        /// Progress prompt opened by Init's ProgressChanged handler; it stays null until the first
        /// report and is reset to null on completion, so one run opens at most one prompt.
        /// </summary>
        MessagePrompt bar;
        /// <summary>
        /// 是否同意记住密码
        /// </summary>
        private static bool remeberme = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="flag">true:显示验证门店窗体，反之显示验证用户</param>
        public FrmLogin(bool flag)
        {
            InitializeComponent();
            //设置登录窗体的任务栏显示
            this.ShowInTaskbar = true;
            // Layout is computed from the primary screen width, not the form width; on a 1080-wide
            // screen the logo lands at x = (1080 - 940) / 2 = 70, which matches the designer
            // position.
            int width = Screen.PrimaryScreen.Bounds.Width;//屏幕宽度
            // An image file under the application base directory overrides the embedded logo; a
            // null result from ReadImageFile falls back to Resources.logo.
            logo.Image = StreamUtil.ReadImageFile(AppDomain.CurrentDomain.BaseDirectory + @"pic//logo.png") ?? Resources.logo;
            logo.Location = new Point((width - 940) / 2, 70);
            // Right-aligns the exit button in a centred 1080-wide column: on a 1080 screen with
            // the 89-wide button, 0 + 1010 - 89 = 921, the designer x.
            int exit_left = (width - 1080) / 2 + (1010 - btnExit.Width);
            btnExit.Location = new Point(exit_left, 70);
            //软件版本
            version.Location = new Point((width - version.Width) / 2, 1870);
            // Overwrites the designer's fixed version text with VersionUtil.winversion.
            version.Text = "V" + VersionUtil.winversion;
            //切换面板
            SwitchPanel(flag);
            remember.Image = remeberme ? Resources.check_on : Resources.check_off;
            //数字键盘
            UCNumKeyboard nkboard = new UCNumKeyboard();
            // With TabStop off the keyboard does not take focus, so ActiveControl stays on the
            // text box being edited, which the Empty handler depends on.
            nkboard.TabStop = false; //不获取焦点
            nkboard.TabIndex = 1;
            nkboard.Location = new Point((width - nkboard.Width) / 2, 1125);
            // The keyboard's Empty event clears whichever field is active, handled by
            // NumericKeyboard_Empty.
            nkboard.Empty += NumericKeyboard_Empty;
            this.Controls.Add(nkboard);
        }

        /// <summary>
        /// 切换面板
        /// </summary>
        /// <param name="verify_shop_pass"></param>
        private void SwitchPanel(bool verify_shop_pass)
        {
            // Both panels use the same top of 380, which is also their designer y.
            int top = 380;//切换时固定控件距离顶部的距离
            int widht = Screen.PrimaryScreen.Bounds.Width;
            // False shows the account / store-code panel (verify_user); true shows the cashier
            // panel (verify_shop), despite the names.
            if (!verify_shop_pass)
            {
                verify_shop.Visible = false;
                verify_user.Visible = true;
                verify_user.Location = new Point((widht - verify_user.Width) / 2, top);
                //验证门店
                lbl_shop_name.Text = "请输入主账号/软件商户号";
                lbl_shop_pwd.Text = "请输入密码/门店验证码";
            }
            else
            {
                verify_user.Visible = false;
                verify_shop.Visible = true;
                verify_shop.Location = new Point((widht - verify_shop.Width) / 2, top);
                //登录用户
                lbl_user_name.Text = "请输入收银员账号";
                lbl_user_pwd.Text = "请输入密码";
                // The store name is fetched through Tb_ShopBLL every time the cashier panel is
                // shown.
                shopName.Text = "门店：" + new Tb_ShopBLL().GetName();
                // Puts focus on the username so the Enter handling in ProcessCmdKey starts from
                // that field.
                txtUserName.Focus();
            }
        }

        /// <summary>
        /// 清楚控件的所有文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NumericKeyboard_Empty(object sender, EventArgs e)
        {
            // Clears only when the active control actually has focus, so a tap with nothing
            // focused changes nothing.
            if (ActiveControl.Focused)
            {
                ActiveControl.Text = string.Empty;
            }
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            // Ends the whole process with exit code 0 rather than closing the form, so no
            // DialogResult reaches the caller.
            Environment.Exit(0);
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            //获取模板（门店验证后才有服务地址）
            PrinterBLL bll = new PrinterBLL();
            // The null-conditional means a missing "bm" entry yields a null value, treated the
            // same as empty, and no template is fetched.
            if (!string.IsNullOrEmpty(new Ts_LocalBLL().GetItem("bm")?.value))
            {
                bll.GetTemplate();
            }

            RemindUtil.InitAutoCompleteCustomSource(txtUserName);
            // A remembered value containing '|' contributes only the part before the first '|',
            // for example "cashier01|x" gives "cashier01"; otherwise the whole string is used.
            // Focus moves to the password in both cases.
            string remind = RemindUtil.GetRemind();
            if (!string.IsNullOrEmpty(remind))
            {
                string[] strs = remind.Split('|');
                if (strs.Length > 1)
                {
                    txtUserName.Text = strs[0];
                    txtUserPwd.Focus();
                }
                else
                {
                    txtUserName.Text = remind;
                    txtUserPwd.Focus();
                }
                
            }
        }

        /// <summary>
        /// Awaiting the empty Task.Run yields to the message loop, so the check below runs on the
        /// UI thread after the Shown handler has returned.
        /// </summary>
        private async void FrmLogin_Shown(object sender, EventArgs e)
        {
            await Task.Run(() =>
                {
                }
            );
            // Only the self-checkout type needs the SSO address: an empty ini value opens FrmHost
            // modally, otherwise the value goes to PublicUtil.SSOUrl.
            if(PUtil.TYPE.Equals(Model.Enums.PTYPE.SELFCASH))
            {
                //自助收银
                string ssourl = ini.GetValue("Remember", "Url");
                if(string.IsNullOrEmpty(ssourl))
                {
                    using (FrmHost host = new FrmHost())
                    {
                        host.ShowDialog(this);
                    }
                }
                else
                {
                    //冒号兼容中文冒号的问题
                    ssourl = ssourl.Replace("：", ":");
                    PublicUtil.SSOUrl = ssourl;
                }
            }
        }

        /// <summary>
        /// 标签控件点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Label_Click(object sender, EventArgs e)
        {
            // The placeholder labels cover their text boxes, so a click on a label is forwarded as
            // focus to the box underneath.
            if (sender.Equals(lbl_user_name))
            {
                txtUserName.Focus();
            }
            else if (sender.Equals(lbl_user_pwd))
            {
                txtUserPwd.Focus();
            }
            else if (sender.Equals(lbl_shop_name))
            {
                txtShopName.Focus();
            }
            else if (sender.Equals(lbl_shop_pwd))
            {
                txtShopPwd.Focus();
            }
        }

        /// <summary>
        /// Shared by all four text boxes: each placeholder is visible only while its box is empty.
        /// </summary>
        private void Text_TextChanged(object sender, EventArgs e)
        {
            if (sender.Equals(txtUserName))
            {
                lbl_user_name.Visible = txtUserName.Text.Length < 1;
            }
            else if (sender.Equals(txtUserPwd))
            {
                lbl_user_pwd.Visible = txtUserPwd.Text.Length < 1;
            }
            else if (sender.Equals(txtShopName))
            {
                lbl_shop_name.Visible = txtShopName.Text.Length < 1;
            }
            else if (sender.Equals(txtShopPwd))
            {
                lbl_shop_pwd.Visible = txtShopPwd.Text.Length < 1;
            }
        }

        /// <summary>
        /// KeyPreview is on, so Return reaches the form first. Enter moves from the name field to
        /// an empty password field; in every other case it submits through the handler with null
        /// arguments. The base call still runs, so the key is processed normally too.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //屏蔽回车事件
            if (keyData == Keys.Return)
            {
                // verify_shop holds the cashier login fields.
                if (verify_shop.Visible)//用户
                {
                    if (txtUserName.Focused && string.IsNullOrEmpty(txtUserPwd.Text))
                    {
                        txtUserPwd.Focus();
                    }
                    else
                    {
                        Login_Click(null, null);
                    }
                }
                else//门店
                {
                    if (txtShopName.Focused && string.IsNullOrEmpty(txtShopPwd.Text))
                    {
                        txtShopPwd.Focus();
                    }
                    else
                    {
                        Verify_Click(null, null);
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Setting_Click(object sender, EventArgs e)
        {
            // Both settings labels, btnSetting and label2, route here; the using block disposes
            // the dialog after it closes.
            using (FrmSetting frm = new FrmSetting())
            {
                frm.ShowDialog(this);
            }
        }

        private void LinkLabel_LinkClicked(object sender, EventArgs e)
        {
            OpenBrowserUrl("http://register.example/account/register");
        }

        //打开网页
        private static void OpenBrowserUrl(string url)
        {
            // Tries a browser at a fixed install path, then the same browser by executable name,
            // then the system default. Process.Start returns null when no new process was started,
            // and any exception also falls through to OpenDefaultBrowserUrl.
            try
            {
                //优先使用 chrom 打开
                if (Process.Start(@"C:\Program Files (x86)\Google\Chrome\Application\chrome.exe", url) == null)
                {
                    string key = @"SOFTWARE\Wow6432Node\Google\Chrome";
                    // A 4-byte IntPtr means a 32-bit process, which reads the key path without
                    // Wow6432Node.
                    if (IntPtr.Size == 4)
                    {
                        key = @"SOFTWARE\Google\Chrome";
                    }
                    if (Registry.LocalMachine.OpenSubKey(key) != null)
                    {
                        if (Process.Start("chrome.exe", url) == null)
                        {
                            OpenDefaultBrowserUrl(url);
                        }
                    }
                    else
                    {
                        if (Process.Start("chrome.exe", url) == null)
                        {
                            OpenDefaultBrowserUrl(url);
                        }
                    }
                }
            }
            catch
            {
                OpenDefaultBrowserUrl(url);
            }
        }

        //打开默认浏览器
        private static void OpenDefaultBrowserUrl(string url)
        {
            try
            {
                // Reads the default value of the http open command and keeps the executable path
                // up to and including ".exe" or ".EXE", dropping a leading quote. For
                // "\"C:\B\b.exe\" %1", start = 1 and num = 7, so Substring(1, 7 + 4 - 1) gives
                // C:\B\b.exe. Any other casing gives -1 and explorer.exe is used.
                string lpath = @"http\shell\open\command\";
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(lpath);
                if (key != null)
                {
                    string choicename = key.GetValue("").ToString();
                    int num = choicename.IndexOf(".exe", StringComparison.Ordinal);
                    if (num == -1)
                    {
                        num = choicename.IndexOf(".EXE", StringComparison.Ordinal);
                    }
                    int start = choicename.StartsWith("\"") ? 1 : 0;
                    if (Process.Start(num == -1 ? "explorer.exe" : choicename.Substring(start, num + 4 - start), url) == null)
                    {
                        if (Process.Start("explorer.exe", url) == null)
                        {
                            Process.Start(url);
                        }
                    }
                }
                else
                {
                    if (Process.Start("explorer.exe", url) == null)
                    {
                        Process.Start(url);
                    }
                }
            }
            catch
            {
            }
        }

        //记住密码
        private void Remember_Click(object sender, EventArgs e)
        {
            // Flips the static flag and the checkbox image together so the two stay in step.
            if (remeberme)
            {
                remember.Image = Resources.check_off;
                remeberme = false;
            }
            else
            {
                remember.Image = Resources.check_on;
                remeberme = true;
            }
        }

        private async void Login_Click(object sender, EventArgs e)
        {
            // The button text doubles as a busy flag: clicks or Enter presses made during a login
            // return here, and each failure path restores the idle text.
            if (btnLogin.Text == "登录中...")
            {
                return;
            }
            // Both values are trimmed, so input made only of whitespace counts as empty.
            string username = txtUserName.Text.Trim();
            string password = txtUserPwd.Text.Trim();
            if (string.IsNullOrEmpty(username))
            {
                new MessagePrompt("账号不能为空！").ShowDialog(this);
                return;
            }
            if (string.IsNullOrEmpty(password))
            {
                new MessagePrompt("密码不能为空！").ShowDialog(this);
                return;
            }
            // The ini "Key" is the username, '|' and the MD5Encrypt result of the trimmed
            // password, and it is written whether or not remeberme is set; VerifyUser itself
            // receives the plain trimmed password.
            string pwd = EncryptUtil.MD5Encrypt(password);
            string key = username + "|" + pwd;
            if (remeberme)
            {
                RemindUtil.SaveRemind(username);
            }
            else
            {
                RemindUtil.RemoveRemind("UserName");
            }

            new IniUtil(PublicUtil.SettingIni).SetValue("Remember", "Key", key);
            btnLogin.Text = "登录中...";
            BaseResult br = new BaseResult();
            // VerifyUser runs on the thread pool so the UI stays responsive; the await resumes on
            // the UI thread before the button or prompts are touched.
            br = await Task.Run(() =>
            {
                Tb_User user = new Tb_User()
                {
                    username = username,
                    password = password
                };
                br = new AuthenMgrBLL().VerifyUser(user);
                return br;
            });
            if (!br.Success)
            {
                btnLogin.Text = "登录";
                new MessagePrompt(br.Message.FirstOrDefault()).ShowDialog(this);
                return;
            }
            // On success, a non-empty first message is a notice the user must accept with OK; any
            // other result aborts and restores the button.
            if (!string.IsNullOrEmpty(br.Message.FirstOrDefault()))
            {
                MessagePrompt msgp = new MessagePrompt(br.Message.FirstOrDefault(), false, false, "确认", "取消");
                msgp.ShowDialog(this);
                if (msgp.DialogResult != DialogResult.OK)
                {
                    btnLogin.Text = "登录";
                    return;
                }
            }
            IniUtil ini = new IniUtil(PublicUtil.SettingIni);
            // Records the login date in the current culture's short date format before
            // initialisation starts.
            ini.SetValue("Remember", "LastLoginTime", DateTime.Now.ToShortDateString());
            Init();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // DoWork runs on a pool thread, while ProgressChanged and RunWorkerCompleted are
            // raised on the UI thread that started the worker; ReportProgress needs
            // WorkerReportsProgress set to true or it throws.
            BackgroundWorker bw = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true,
            };
            bw.DoWork += (_o, _e) =>
            {
                // 如果工作线程完成之前，用户中断了工作，则不要执行下面的操作
                if (_e.Cancel)
                {
                    return;
                }
                // The first report creates the prompt; later reports find bar non-null and open
                // nothing more.
                bw.ReportProgress(1);
                bw.ReportProgress(10, "正在登录中，请稍等...");
                //标记需要等待下送商品图片
                Ts_LocalBLL locbll = new BLL.Ts_LocalBLL();
                // Sets the local "downsppic" flag to "1" before InitBLL.Init runs, and the worker
                // is passed so Init can report progress.
                locbll.Add(new Ts_Local() { bm = "downsppic", value = "1" });
                //开启登录初始化线程
                new InitBLL().Init(bw, false);
            };

            bw.ProgressChanged += (_o, _e) =>
            {
                if(bar == null)
                {
                    // ShowDialog runs a nested message loop, so this handler stays inside it until
                    // RunWorkerCompleted, dispatched through that loop, closes the prompt.
                    bar = new MessagePrompt("初始化中，请稍后", 5, new BackgroundWorker());
                    bar.ShowDialog(this);
                }
            };
            bw.RunWorkerCompleted += (_o, _e) =>
            {
                if (bar != null)
                {
                    bar.Close();
                    bar = null;
                }
                // An exception thrown in DoWork arrives here as _e.Error; the button is restored
                // so the user can retry. Otherwise, setting DialogResult closes the modal form
                // with OK.
                if (_e.Error != null)
                {
                    btnLogin.Text = "登录";
                    new MessagePrompt("初始化失败：" + _e.Error.Message).ShowDialog(this);
                    return;
                }
                DialogResult = System.Windows.Forms.DialogResult.OK;
            };

            // The worker is created on each call, so IsBusy is false here.
            if (!bw.IsBusy)
            {
                bw.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Uses the same busy-text guard as Login_Click. The primary account is saved to the ini
        /// before verification, even when verification then fails.
        /// </summary>
        private async void Verify_Click(object sender, EventArgs e)
        {
            if (btnVerify.Text == "正在验证...")
            {
                return;
            }
            if (string.IsNullOrEmpty(txtShopName.Text.Trim()))
            {
                new MessagePrompt("主账号/软件商户号不能为空！").ShowDialog(this);
                return;
            }
            if (string.IsNullOrEmpty(txtShopPwd.Text.Trim()))
            {
                new MessagePrompt("密码/门店验证码不能为空").ShowDialog(this);
                return;
            }

            Tb_User user = new Tb_User()
            {
                username = txtShopName.Text.Trim(),
                password = txtShopPwd.Text.Trim()
            };
            btnVerify.Text = "正在验证...";
            IniUtil ini = new IniUtil(PublicUtil.SettingIni);
            ini.SetValue("Remember", "PrimaryAccount", txtShopName.Text.Trim());

            BaseResult br = new BaseResult();
            // The template is fetched on the same pool thread, and only after VerifyStores
            // succeeds; on success the form switches to the cashier panel.
            br = await Task.Run(() =>
            {
                br = new AuthenMgrBLL().VerifyStores(user, null);
                //门店验证后获取模板
                if (br.Success)
                {
                    new PrinterBLL().GetTemplate();
                }
                return br;
            });
            if (!br.Success)
            {
                btnVerify.Text = "验证门店";
                new MessagePrompt(br.Message.FirstOrDefault()).ShowDialog(this);
                return;
            }
            SwitchPanel(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.logo = new System.Windows.Forms.PictureBox();
            this.btnExit = new System.Windows.Forms.Label();
            this.verify_shop = new System.Windows.Forms.Panel();
            this.btnSetting = new System.Windows.Forms.Label();
            this.shopName = new System.Windows.Forms.Label();
            this.lbl_user_pwd = new System.Windows.Forms.Label();
            this.lbl_user_name = new System.Windows.Forms.Label();
            this.remember = new System.Windows.Forms.Label();
            this.txtUserPwd = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.btnLogin = new System.Windows.Forms.Label();
            this.lblUserPwd = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.verify_user = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblLink = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.lbl_shop_pwd = new System.Windows.Forms.Label();
            this.lbl_shop_name = new System.Windows.Forms.Label();
            this.txtShopPwd = new System.Windows.Forms.TextBox();
            this.txtShopName = new System.Windows.Forms.TextBox();
            this.btnVerify = new System.Windows.Forms.Label();
            this.lblShopPwd = new System.Windows.Forms.Label();
            this.lblShopName = new System.Windows.Forms.Label();
            this.version = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
            this.verify_shop.SuspendLayout();
            this.verify_user.SuspendLayout();
            this.SuspendLayout();
            // 
            // logo
            // 
            this.logo.BackColor = System.Drawing.Color.Transparent;
            this.logo.Image = global::UI.Properties.Resources.logo;
            this.logo.Location = new System.Drawing.Point(70, 70);
            this.logo.Name = "logo";
            this.logo.Size = new System.Drawing.Size(202, 89);
            this.logo.TabIndex = 0;
            this.logo.TabStop = false;
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.Image = global::UI.Properties.Resources.exit;
            this.btnExit.Location = new System.Drawing.Point(921, 70);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(89, 89);
            this.btnExit.TabIndex = 2;
            this.btnExit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // verify_shop
            // 
            this.verify_shop.BackColor = System.Drawing.Color.Transparent;
            this.verify_shop.Controls.Add(this.btnSetting);
            this.verify_shop.Controls.Add(this.shopName);
            this.verify_shop.Controls.Add(this.lbl_user_pwd);
            this.verify_shop.Controls.Add(this.lbl_user_name);
            this.verify_shop.Controls.Add(this.remember);
            this.verify_shop.Controls.Add(this.txtUserPwd);
            this.verify_shop.Controls.Add(this.txtUserName);
            this.verify_shop.Controls.Add(this.btnLogin);
            this.verify_shop.Controls.Add(this.lblUserPwd);
            this.verify_shop.Controls.Add(this.lblUserName);
            this.verify_shop.Location = new System.Drawing.Point(0, 380);
            this.verify_shop.Name = "verify_shop";
            this.verify_shop.Size = new System.Drawing.Size(1080, 720);
            this.verify_shop.TabIndex = 3;
            // 
            // btnSetting
            // 
            this.btnSetting.BackColor = System.Drawing.Color.Transparent;
            this.btnSetting.Image = global::UI.Properties.Resources.setting;
            this.btnSetting.Location = new System.Drawing.Point(831, 58);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(177, 115);
            this.btnSetting.TabIndex = 15;
            this.btnSetting.Click += new System.EventHandler(this.Setting_Click);
            // 
            // shopName
            // 
            this.shopName.BackColor = System.Drawing.Color.Transparent;
            this.shopName.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.shopName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.shopName.Location = new System.Drawing.Point(140, 90);
            this.shopName.Name = "shopName";
            this.shopName.Size = new System.Drawing.Size(641, 50);
            this.shopName.TabIndex = 12;
            this.shopName.Text = "门店：总部";
            // 
            // lbl_user_pwd
            // 
            this.lbl_user_pwd.BackColor = System.Drawing.Color.Transparent;
            this.lbl_user_pwd.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbl_user_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.lbl_user_pwd.Location = new System.Drawing.Point(241, 360);
            this.lbl_user_pwd.Name = "lbl_user_pwd";
            this.lbl_user_pwd.Size = new System.Drawing.Size(675, 110);
            this.lbl_user_pwd.TabIndex = 17;
            this.lbl_user_pwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_user_pwd.Click += new System.EventHandler(this.Label_Click);
            // 
            // lbl_user_name
            // 
            this.lbl_user_name.BackColor = System.Drawing.Color.Transparent;
            this.lbl_user_name.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbl_user_name.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.lbl_user_name.Location = new System.Drawing.Point(241, 205);
            this.lbl_user_name.Name = "lbl_user_name";
            this.lbl_user_name.Size = new System.Drawing.Size(675, 110);
            this.lbl_user_name.TabIndex = 16;
            this.lbl_user_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_user_name.Click += new System.EventHandler(this.Label_Click);
            // 
            // remember
            // 
            this.remember.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.remember.Font = new System.Drawing.Font("微软雅黑", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.remember.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(153)))), ((int)(((byte)(255)))));
            this.remember.Image = global::UI.Properties.Resources.check_on;
            this.remember.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.remember.Location = new System.Drawing.Point(755, 505);
            this.remember.Name = "remember";
            this.remember.Size = new System.Drawing.Size(185, 45);
            this.remember.TabIndex = 19;
            this.remember.Text = "记住用户";
            this.remember.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.remember.Click += new System.EventHandler(this.Remember_Click);
            // 
            // txtUserPwd
            // 
            this.txtUserPwd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.txtUserPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserPwd.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserPwd.ForeColor = System.Drawing.Color.White;
            this.txtUserPwd.Location = new System.Drawing.Point(240, 391);
            this.txtUserPwd.Name = "txtUserPwd";
            this.txtUserPwd.PasswordChar = '●';
            this.txtUserPwd.Size = new System.Drawing.Size(640, 48);
            this.txtUserPwd.TabIndex = 11;
            this.txtUserPwd.TextChanged += new System.EventHandler(this.Text_TextChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.txtUserName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtUserName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(50)))), ((int)(((byte)(107)))));
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserName.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtUserName.ForeColor = System.Drawing.Color.White;
            this.txtUserName.Location = new System.Drawing.Point(240, 236);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(640, 48);
            this.txtUserName.TabIndex = 10;
            this.txtUserName.TextChanged += new System.EventHandler(this.Text_TextChanged);
            // 
            // btnLogin
            // 
            this.btnLogin.BackColor = System.Drawing.Color.Transparent;
            this.btnLogin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogin.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnLogin.ForeColor = System.Drawing.Color.White;
            this.btnLogin.Image = global::UI.Properties.Resources.button_d;
            this.btnLogin.Location = new System.Drawing.Point(140, 580);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(800, 120);
            this.btnLogin.TabIndex = 18;
            this.btnLogin.Text = "登录";
            this.btnLogin.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnLogin.Click += new System.EventHandler(this.Login_Click);
            // 
            // lblUserPwd
            // 
            this.lblUserPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblUserPwd.Image = global::UI.Properties.Resources.password;
            this.lblUserPwd.Location = new System.Drawing.Point(140, 355);
            this.lblUserPwd.Name = "lblUserPwd";
            this.lblUserPwd.Size = new System.Drawing.Size(800, 120);
            this.lblUserPwd.TabIndex = 14;
            // 
            // lblUserName
            // 
            this.lblUserName.BackColor = System.Drawing.Color.Transparent;
            this.lblUserName.Image = global::UI.Properties.Resources.username;
            this.lblUserName.Location = new System.Drawing.Point(140, 200);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(800, 120);
            this.lblUserName.TabIndex = 13;
            // 
            // verify_user
            // 
            this.verify_user.BackColor = System.Drawing.Color.Transparent;
            this.verify_user.Controls.Add(this.label2);
            this.verify_user.Controls.Add(this.lblLink);
            this.verify_user.Controls.Add(this.title);
            this.verify_user.Controls.Add(this.lbl_shop_pwd);
            this.verify_user.Controls.Add(this.lbl_shop_name);
            this.verify_user.Controls.Add(this.txtShopPwd);
            this.verify_user.Controls.Add(this.txtShopName);
            this.verify_user.Controls.Add(this.btnVerify);
            this.verify_user.Controls.Add(this.lblShopPwd);
            this.verify_user.Controls.Add(this.lblShopName);
            this.verify_user.Location = new System.Drawing.Point(0, 380);
            this.verify_user.Name = "verify_user";
            this.verify_user.Size = new System.Drawing.Size(1080, 720);
            this.verify_user.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Image = global::UI.Properties.Resources.setting;
            this.label2.Location = new System.Drawing.Point(831, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(177, 115);
            this.label2.TabIndex = 18;
            this.label2.Click += new System.EventHandler(this.Setting_Click);
            // 
            // lblLink
            // 
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new System.Drawing.Font("微软雅黑", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLink.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(149)))), ((int)(((byte)(228)))));
            this.lblLink.Location = new System.Drawing.Point(653, 679);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(287, 39);
            this.lblLink.TabIndex = 17;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "没有账号？立即注册";
            this.lblLink.Click += new System.EventHandler(this.LinkLabel_LinkClicked);
            // 
            // title
            // 
            this.title.AutoSize = true;
            this.title.BackColor = System.Drawing.Color.Transparent;
            this.title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.title.Font = new System.Drawing.Font("微软雅黑", 60F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.title.ForeColor = System.Drawing.Color.White;
            this.title.Location = new System.Drawing.Point(404, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(273, 78);
            this.title.TabIndex = 11;
            this.title.Text = "门店验证";
            // 
            // lbl_shop_pwd
            // 
            this.lbl_shop_pwd.BackColor = System.Drawing.Color.Transparent;
            this.lbl_shop_pwd.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbl_shop_pwd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.lbl_shop_pwd.Location = new System.Drawing.Point(241, 360);
            this.lbl_shop_pwd.Name = "lbl_shop_pwd";
            this.lbl_shop_pwd.Size = new System.Drawing.Size(675, 110);
            this.lbl_shop_pwd.TabIndex = 15;
            this.lbl_shop_pwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_shop_pwd.Click += new System.EventHandler(this.Label_Click);
            // 
            // lbl_shop_name
            // 
            this.lbl_shop_name.BackColor = System.Drawing.Color.Transparent;
            this.lbl_shop_name.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbl_shop_name.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(215)))), ((int)(((byte)(215)))), ((int)(((byte)(215)))));
            this.lbl_shop_name.Location = new System.Drawing.Point(241, 205);
            this.lbl_shop_name.Name = "lbl_shop_name";
            this.lbl_shop_name.Size = new System.Drawing.Size(675, 110);
            this.lbl_shop_name.TabIndex = 14;
            this.lbl_shop_name.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_shop_name.Click += new System.EventHandler(this.Label_Click);
            // 
            // txtShopPwd
            // 
            this.txtShopPwd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.txtShopPwd.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtShopPwd.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtShopPwd.ForeColor = System.Drawing.Color.White;
            this.txtShopPwd.Location = new System.Drawing.Point(240, 391);
            this.txtShopPwd.Name = "txtShopPwd";
            this.txtShopPwd.PasswordChar = '●';
            this.txtShopPwd.Size = new System.Drawing.Size(640, 48);
            this.txtShopPwd.TabIndex = 10;
            this.txtShopPwd.TextChanged += new System.EventHandler(this.Text_TextChanged);
            // 
            // txtShopName
            // 
            this.txtShopName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.txtShopName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtShopName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(50)))), ((int)(((byte)(107)))));
            this.txtShopName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtShopName.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtShopName.ForeColor = System.Drawing.Color.White;
            this.txtShopName.Location = new System.Drawing.Point(240, 236);
            this.txtShopName.Name = "txtShopName";
            this.txtShopName.Size = new System.Drawing.Size(640, 48);
            this.txtShopName.TabIndex = 9;
            this.txtShopName.TextChanged += new System.EventHandler(this.Text_TextChanged);
            // 
            // btnVerify
            // 
            this.btnVerify.BackColor = System.Drawing.Color.Transparent;
            this.btnVerify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVerify.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnVerify.ForeColor = System.Drawing.Color.White;
            this.btnVerify.Image = global::UI.Properties.Resources.button_d;
            this.btnVerify.Location = new System.Drawing.Point(140, 526);
            this.btnVerify.Name = "btnVerify";
            this.btnVerify.Size = new System.Drawing.Size(800, 120);
            this.btnVerify.TabIndex = 16;
            this.btnVerify.Text = "验证门店";
            this.btnVerify.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnVerify.Click += new System.EventHandler(this.Verify_Click);
            // 
            // lblShopPwd
            // 
            this.lblShopPwd.BackColor = System.Drawing.Color.Transparent;
            this.lblShopPwd.Image = global::UI.Properties.Resources.password;
            this.lblShopPwd.Location = new System.Drawing.Point(140, 355);
            this.lblShopPwd.Name = "lblShopPwd";
            this.lblShopPwd.Size = new System.Drawing.Size(800, 120);
            this.lblShopPwd.TabIndex = 13;
            // 
            // lblShopName
            // 
            this.lblShopName.BackColor = System.Drawing.Color.Transparent;
            this.lblShopName.Image = global::UI.Properties.Resources.username;
            this.lblShopName.Location = new System.Drawing.Point(140, 200);
            this.lblShopName.Name = "lblShopName";
            this.lblShopName.Size = new System.Drawing.Size(800, 120);
            this.lblShopName.TabIndex = 12;
            // 
            // version
            // 
            this.version.BackColor = System.Drawing.Color.Transparent;
            this.version.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.version.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.version.ForeColor = System.Drawing.Color.White;
            this.version.Location = new System.Drawing.Point(140, 1870);
            this.version.Name = "version";
            this.version.Size = new System.Drawing.Size(800, 50);
            this.version.TabIndex = 5;
            this.version.Text = "软件版本：1.8.11";
            this.version.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(1027, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 40);
            this.label1.TabIndex = 6;
            // 
            // FrmLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.BackgroundImage = global::UI.Properties.Resources.background;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(1080, 1100);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.version);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.logo);
            this.Controls.Add(this.verify_user);
            this.Controls.Add(this.verify_shop);
            this.KeyPreview = true;
            this.Name = "FrmLogin";
            this.Text = "自助收银验证登录页";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmLogin_Load);
            this.Shown += new System.EventHandler(this.FrmLogin_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
            this.verify_shop.ResumeLayout(false);
            this.verify_shop.PerformLayout();
            this.verify_user.ResumeLayout(false);
            this.verify_user.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox logo;
        private System.Windows.Forms.Label btnExit;
        /// <summary>
        /// Panel holding the cashier login controls, shown by SwitchPanel(true).
        /// </summary>
        private System.Windows.Forms.Panel verify_shop;
        private System.Windows.Forms.Label btnSetting;
        private System.Windows.Forms.Label shopName;
        private System.Windows.Forms.Label lbl_user_pwd;
        private System.Windows.Forms.Label lbl_user_name;
        private System.Windows.Forms.Label remember;
        /// <summary>
        /// These two text boxes and txtShopName are public, so code outside the form can reach
        /// them.
        /// </summary>
        public System.Windows.Forms.TextBox txtUserPwd;
        public System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label btnLogin;
        private System.Windows.Forms.Label lblUserPwd;
        private System.Windows.Forms.Label lblUserName;
        /// <summary>
        /// Panel holding the store-account verification controls, shown by SwitchPanel(false).
        /// </summary>
        private System.Windows.Forms.Panel verify_user;
        private System.Windows.Forms.Label lblLink;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Label lbl_shop_pwd;
        private System.Windows.Forms.Label lbl_shop_name;
        private System.Windows.Forms.TextBox txtShopPwd;
        public System.Windows.Forms.TextBox txtShopName;
        private System.Windows.Forms.Label btnVerify;
        private System.Windows.Forms.Label lblShopPwd;
        private System.Windows.Forms.Label lblShopName;
        private System.Windows.Forms.Label version;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Second settings button, on the verification panel, also wired to Setting_Click.
        /// </summary>
        private System.Windows.Forms.Label label2;
    }
}
