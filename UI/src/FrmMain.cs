/*
 * FrmMain is the kiosk's main screen, and it switches between a welcome and advert panel
 * (AdvertContainer) and a cart panel (CartContainer). Codes typed into the hidden codebox and
 * ended with Enter go to Receive. Receive checks each code, classifies it, and either adds a goods
 * line and reprices the cart or passes a coupon-type code to FrmPayScan. The cart is kept in the
 * lines field and also in container.Tag, and every handler first adopts container.Tag's list when
 * it holds one. Showing AdvertContainer ends the sale and hiding it starts one. A one-second UI
 * timer drives the idle countdown, the advert playlist and the nightly maintenance jobs.
 */
using BLL;
using EDI;
using Model;
using Model.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utility;

namespace UI
{
    public partial class FrmMain : FrmBase, IMessageFilter
    {
        /// <summary>
        /// The working cart. Handlers reassign it from container.Tag before reading it, and it is
        /// replaced with a new empty list each time the welcome panel is shown.
        /// </summary>
        private List<Line> lines = new List<Line>();

        /// <summary>
        /// Seconds left before the sale is cancelled automatically. The timer lowers it by one per
        /// tick while the cart is visible. It is reset to _totaltime by Receive and by
        /// PreFilterMessage.
        /// </summary>
        private int _countdown = 0;
        /// <summary>
        /// Full idle timeout in seconds. Load overwrites it from the self_set_autocancel setting
        /// when that setting is present. Int32.TryParse stores 0 here if the text is not a number.
        /// </summary>
        private int _totaltime = 120;

        /// <summary>
        /// Day of the month on which ExecuteDelete last started. The timer compares it with today,
        /// so the history delete starts only once per day during hour 3.
        /// </summary>
        private int executed;

        private AuthenMgrBLL authenMgrBLL = new AuthenMgrBLL();

        /// <summary>
        /// The member for the current sale, or null. It is set by FrmMember's TransfEvent, passed
        /// to every pricing and payment call, and cleared when the welcome panel is shown.
        /// </summary>
        private Member member;

        /// <summary>
        /// Lays out the controls for the primary screen's width, loads optional images from the pic
        /// folder, sets button visibility from local settings, and wires the handlers.
        /// </summary>
        public FrmMain()
        {
            InitializeComponent();
            // Routes every message in this application's queue through PreFilterMessage, so a tap
            // anywhere on any of its forms can restart the idle countdown.
            Application.AddMessageFilter(this);
            this.ShowInTaskbar = true;
            var height = Screen.PrimaryScreen.Bounds.Height;
            var width = Screen.PrimaryScreen.Bounds.Width;

            BackgroundImage = Properties.Resources.background;

            CartContainer.BackgroundImage = Properties.Resources.background;
            CartContainer.Hide();

            // The ?? falls back to the built-in resource when ReadImageFile gives null. Each image
            // below is loaded the same way.
            this.lblLogo.Image = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//logo.png") ?? Properties.Resources.logo;
            // The designer layout assumes a 1080-pixel-wide screen, so (width - 1080) / 2 centres
            // that layout. On a 1920-wide screen the offset is 420.
            this.lblLogo.Location = new Point((width - 1080) / 2, 0);

            // Keeps the button's right edge 1010 pixels into the centred 1080 layout. With width
            // 1920 and the designer's 200-pixel button, Left = 420 + 810 = 1230, so the right edge
            // sits at 1430.
            int btncanceled = (width - 1080) / 2 + (1010 - btnCancelled.Width);
            btnCancelled.Left = btncanceled;

            this.container.BackgroundImage = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//bg_guide.png") ?? Properties.Resources.scan_guide;
            statistical.Visible = false;

            // These controls align with the 940-pixel content column. For width 1920 the column
            // starts at 490, PageUp goes to 780 and PageDown to 960, so the two 180-pixel labels
            // touch.
            this.PageUp.Location = new Point((width - 940) / 2 + 290, 0);
            this.PageDown.Location = new Point((width - 940) / 2 + 470, 0);

            this.PageUp.Click += (o, e) =>
            {
                //pageup
                // A delete with gift lines leaves the cart in container.Tag as a new list.
                if (container.Tag is List<Model.Line> cart) lines = cart;
                // Already on the first page, so there is nothing to go back to.
                if (BuildControls._pageindex < 1)
                {
                    return;
                }
                BuildControls._pageindex--;
                BuildControls.Fill(container, lines, lines.Skip(BuildControls._pageindex * BuildControls._pagesize).Take(BuildControls._pagesize).ToList());
            };
            this.PageDown.Click += (o, e) =>
            {
                //pagedown
                if (container.Tag is List<Model.Line> cart) lines = cart;
                // Ceiling division: 11 lines at 5 per page gives (11 + 4) / 5 = 3 pages, with
                // indexes 0 to 2. An empty cart gives 0 pages, and the guard then returns because
                // the index is at least -1.
                var maxpage = (lines.Count + BuildControls._pagesize - 1) / BuildControls._pagesize;
                if (BuildControls._pageindex >= maxpage - 1)
                {
                    return;
                }
                BuildControls._pageindex++;
                BuildControls.Fill(container, lines, lines.Skip(BuildControls._pageindex * BuildControls._pagesize).Take(BuildControls._pagesize).ToList());

            };

            // The count group starts at the column's left edge and the amount group starts 360
            // pixels further right. The member and payment buttons below use the same column.
            this.flpCount.Location = new Point((width - 940) / 2, 0);
            this.flpAmount.Location = new Point((width - 940) / 2 + 360, 0);

            this.btnMember.Location = new Point((width - 940) / 2, 0);
            this.btnPayment.Location = new Point((width - 940) / 2 + 560, 0);

            this.btnPayment.Image = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//btn_qzf.png") ?? Properties.Resources.pay_go;

            // btnInput is right-aligned with btnPayment, and btnBag is left-aligned with
            // btnMember.
            btnInput.Left = btnPayment.Right - btnInput.Width;
            btnBag.Left = btnMember.Left;

            Ts_LocalBLL localbll = new Ts_LocalBLL();

            // The input button is hidden only when the setting is exactly "0". A missing setting
            // gives null, so the button stays visible.
            var iscansj = localbll.GetItem("self_set_barcode")?.value;
            btnInput.Visible = iscansj != "0";

            var isflgwd = localbll.GetItem("self_set_ffgwd")?.value;

            //购物袋添加按钮特殊处理
            if(PUtil.TYPE == PTYPE.方维)
            {
                // For this type, the bag button follows the self_set_ffgwd setting in the same
                // way: it is hidden only on "0".
                btnBag.Visible = isflgwd != "0";
            }
            else
            {
                Ts_Parm_ShopBLL parm_ShopBLL = new Ts_Parm_ShopBLL();
                // Bag products are shop parameters whose code contains "gwd". When there are none
                // the button is hidden; otherwise it keeps its designer visibility.
                var lst_gwd = parm_ShopBLL.Get().Where(t => t.parmcode.Contains("gwd")).OrderBy(t => t.parmvalue);
                if (lst_gwd == null || !lst_gwd.Any())
                {
                    btnBag.Visible = false;
                }
            }

            this.AdvertContainer.BackgroundImage = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//bg_home.png") ?? Properties.Resources.main;
            this.lblWelcome.BackgroundImage = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//welcome.png") ?? Properties.Resources.welcome;
            this.lblCompanylink.Image = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//company.png") ?? Properties.Resources.company;

            // Places btnSmld so that it and btnKsgw together span the width of the wide
            // btnKsgwNoSmld. With the designer sizes of 800 and 380, btnSmld sits at (width - 800)
            // / 2 + 420, which leaves a 40-pixel gap. For width 1920 the two buttons start at 560
            // and 980.
            this.btnSmld.Location = new Point((width - btnKsgwNoSmld.Width) / 2 + btnSmld.Width + (btnKsgwNoSmld.Width - btnSmld.Width * 2), btnSmld.Location.Y);
            this.btnSmld.Image = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//btn_smld.png") ?? Properties.Resources.btn_smld;
            this.btnKsgw.Location = new Point((width - btnKsgwNoSmld.Width) / 2, btnKsgw.Location.Y);
            this.btnKsgw.Image = StreamUtil.ReadImageFile($"{AppDomain.CurrentDomain.BaseDirectory}pic//btn_ksgw.png") ?? Properties.Resources.btn_ksgw;
            this.btnKsgwNoSmld.Location = new Point((width - btnKsgwNoSmld.Width) / 2, btnKsgwNoSmld.Location.Y); ;

            this.AdvertContainer.Show();

            // Every part of the welcome panel, including its background, starts a sale. btnSmld is
            // the exception and opens the shop-leave flow instead.
            this.btnKsgw.Click += GoShopping_Click;
            this.btnKsgwNoSmld.Click += GoShopping_Click;
            this.AdvertContainer.Click += GoShopping_Click;
            this.lblWelcome.Click += GoShopping_Click;
            this.lblCompanylink.Click += GoShopping_Click;
            this.lblButtonback.Click += GoShopping_Click;
            this.btnSmld.Click += Smld_Click;
          
            // Cancelling a non-empty cart may first need authorization and always needs a
            // confirmation. An empty cart is cancelled without asking.
            this.btnCancelled.Click += (o, e) =>
            {
                if (container.Tag is List<Model.Line> cart) lines = cart;
                if (lines != null && lines.Count > 0)
                {
                    //验证授权
                    if (PUtil.TYPE == PTYPE.sollavia)
                    {
                        var func_id = "40";

                        // When the current operator lacks function "40", FrmAuthority must return
                        // OK, or the cart stays as it is.
                        if (!authenMgrBLL.GetFunctionAuthen(func_id))
                        {
                            using (FrmAuthority authority = new FrmAuthority() { bm = func_id })
                            {
                                if (authority.ShowDialog(this) != DialogResult.OK)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    using (MessagePrompt message = new MessagePrompt("确定取消交易吗？", false, false, "确定", "再想想", 5, ""))
                    {
                        // Only OK goes on to cancel the sale. Any other result keeps it.
                        if (message.ShowDialog(this) != DialogResult.OK)
                        { return; }
                    }
                }
                Log.Info("手动取消交易");
                new HardwareHandle().AsyncCall(VoiceType.结束, 0M);
                // Cancelled only shows the welcome panel; the VisibleChanged handler below
                // performs the actual reset.
                Cancelled();
            };
            btnInput.Click += (o, e) =>
            {
                Log.Info("手动输入商品条码");
                using (FrmInput form = new FrmInput())
                {
                    // FrmInput passes back a line, and only its barcode is used, so a typed code
                    // goes through exactly the same checks in Receive as a scanned one.
                    form.TransfEvent += line => Receive(line.barcode);
                    form.ShowDialog(this);
                }
            };

            btnBag.Click += (o, e) =>
            {
                // The bag list is read again on each click, so parameter changes made after
                // start-up are seen. One bag is added directly, and several bags open a picker.
                var lst_gwd = new Ts_Parm_ShopBLL().Get().Where(t => t.parmcode.Contains("gwd")).OrderBy(t => t.parmvalue);
                if (lst_gwd == null || !lst_gwd.Any())
                {
                    using (MessagePrompt message = new MessagePrompt("暂无购物袋"))
                    {
                        message.ShowDialog(this);
                    }
                    return;
                }
                if (lst_gwd.Count() == 1)
                {
                    var txm = lst_gwd.FirstOrDefault()?.parmvalue;
                    Receive(txm);
                    return;

                }

            
                var dic = new Dictionary<string, string>();

                foreach (var item in lst_gwd)
                {
                    // parmvalue is the bag's barcode (the single-bag path scans it as it is).
                    var txm = new Tb_ShopspBLL().GetItem(new { barcode = item.parmvalue })?.barcode;
                    // Three known parameter codes get fixed display names. Any other code keeps
                    // its own parmname. Names must be distinct, because Dictionary.Add throws on a
                    // repeated key.
                    if (item.parmcode == "zzjzgwd")
                    {
                        item.parmname = "中购物袋";
                    }
                    else if (item.parmcode == "zzjxgwd")
                    {
                        item.parmname = "小购物袋";
                    }
                    else if (item.parmcode == "zzjdgwd")
                    {
                        item.parmname = "大购物袋";
                    }
                    dic.Add(item.parmname, txm);
                }
                // "CLOSE" is the value the TransfEvent handler below checks to close the picker
                // without scanning anything.
                dic.Add("关闭", "CLOSE");

                FrmSettingPrint sp = new FrmSettingPrint(dic) { TopMost = true, TopLevel = true, StartPosition = FormStartPosition.Manual, Width = 300, TextAlign = ContentAlignment.MiddleCenter, };
                // Opens the picker 30 pixels left of the bag button and 234 pixels above the top
                // of the page strip.
                var x = btnBag.Left-30;
                var y = page.Top - 234;
                sp.Location = new Point(x, y);
                sp.TransfEvent += (key, value) =>
                {
                    // The picker is TopMost, so it is made fully transparent first. Any prompt
                    // that Receive opens afterwards is then not hidden behind it.
                    sp.Opacity = 0D;
                    if (value == "CLOSE") { return; }
                    Receive(value);
                };
                sp.ShowDialog();
                sp.Dispose();
            };


            // codebox is a borderless 1x2-pixel field with a 1-pixel font, so characters typed
            // into it stay out of sight until Enter (char 13) arrives.
            codebox.KeyPress += (o, e) =>
            {
                if (e != null)
                {
                    if (e.KeyChar == 13)
                    {
                        var txt = codebox.Text;
                        // The box is cleared before Receive runs. Receive can open modal prompts,
                        // so clearing first keeps later keystrokes from being appended to the old
                        // code.
                        codebox.Text = string.Empty;
                        Receive(txt);
                    }
                }
            };
            // Showing AdvertContainer is the single point where a sale ends, and hiding it is
            // where a sale begins. Every cancel, timeout and finished sale passes through here.
            AdvertContainer.VisibleChanged += (o, e) =>
            {
                if (AdvertContainer.Visible)
                {
                    //关闭打开弹窗
                    CartContainer.Hide();
                    member = null;
                    lines = new List<Line>();
                    function.Tag = null;
                    // Redraws the product area from the new empty list, so the next sale starts
                    // with nothing listed.
                    BuildControls.Fill(container, lines);
                    // The forms to close are collected first, because closing a form changes
                    // Application.OpenForms, and changing it would break the foreach over it.
                    List<Form> lstform = new List<Form>();
                    foreach (Form form in Application.OpenForms)
                    {
                        if (!(form is FrmMain) && !(form is FrmMask) && !(form is FrmPayFinnish))
                        {
                            lstform.Add(form);
                        }
                    }

                    // Open forms are closed newest first: a dialog opened from another is closed before
                    // its owner (Mono leaves an owner open when it is closed first). The closing waits
                    // for the message loop: shown from FrmPayFinnish's close, Mono would otherwise
                    // leave the pay forms open (and live) behind the welcome screen.
                    BeginInvoke(new Action(() =>
                    {
                        foreach (Form form in Enumerable.Reverse(lstform).ToList())
                        {
                            Log.Info($"     关闭[{form.Text}]");
                            form.Close();
                        }
                    }));

                    //开始播放视频
                    if (wmplayer.currentPlaylist.count > 0)
                    {
                        wmplayer.Ctlcontrols.play();
                    }
                }
                else
                {
                    CartContainer.Show();
                    //强行停止视频
                    if (wmplayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                    {
                        wmplayer.Ctlcontrols.stop();
                    }
                    // Shows the countdown as it stands now. The timer refreshes this text on every
                    // tick after that.
                    btnCancelled.Text = string.Format("取消交易({0})", _countdown);
                    btnMember.Text = "      我是会员";
                    //如果未获取到焦点则重新获得
                    if (!this.codebox.Focused)
                    {
                        Log.Info($"此时未捕获到焦点则使程序重新获得焦点");
                        Activate();
                    }
                }
                // Both branches return focus to codebox so that the next scan lands in it.
                this.codebox.Focus();
            };
        }

        /// <summary>
        /// Starts background checks, sets paging to 5 lines, configures the player, reads the
        /// settings, and starts the one-second timer, the order upload loop and a first resend.
        /// </summary>
        private void FrmMain_Load(object sender, EventArgs e)
        {
            //检查Edi
            new BusinessMgr().MultiThreadExecute();

            BuildControls._pagesize = 5;
            BuildControls.Build(container);

            IniUtil ini = new IniUtil(PublicUtil.SettingIni);
            ini.SetValue("Exit", "Type", "");

            wmplayer.enableContextMenu = false;

            wmplayer.Dock = DockStyle.Fill;
            wmplayer.stretchToFit = true;
            wmplayer.settings.volume = 100;
            // Loop mode makes the playlist repeat until PlayStateChange clears it. uiMode "none"
            // hides the player's own controls.
            wmplayer.settings.setMode("loop", true);
            wmplayer.uiMode = "none";

            // The advert list is read only once here. The handlers and the timer below all use
            // this same list, so adverts added later are not seen until the form loads again.
            List<Tb_Advert> adverts = new Tb_AdvertBLL().GetList() ?? new List<Tb_Advert>();
            var advertPath = $"{AppDomain.CurrentDomain.BaseDirectory}Advert\\";

            //退出全屏
            wmplayer.MouseDownEvent += (_o, _e) =>
            {
                if (wmplayer.fullScreen)
                {
                    wmplayer.fullScreen = false;
                }
            };
            wmplayer.ClickEvent += (_o, _e) =>
            {
                // A tap on the playing video starts a sale, just like a tap on the welcome panel.
                GoShopping_Click(null,null);
            };

            //播放状态改变时判断是否到播放结束日期
            long playcount = 1;
            wmplayer.PlayStateChange += (_o, _e) =>
            {
                // When a media item ends, its advert is looked up by currentPlaylist.name. The
                // timer sets that name to each file in turn, so it holds the last file appended.
                // If the current moment is outside that advert's date window or time window, the
                // playlist is cleared, and the timer rebuilds it on its next tick.
                if (wmplayer.playState == WMPLib.WMPPlayState.wmppsMediaEnded)
                {
                    var nowrq = DateTime.Now;
                    var data = adverts.FirstOrDefault(t => t.filename == wmplayer.currentPlaylist.name);
                    if (Convert.ToDateTime(data.rq_play_b) >nowrq
                        || Convert.ToDateTime(data.rq_play_e)<nowrq
                        || Convert.ToDateTime(data.sj_play_b)>nowrq
                        || Convert.ToDateTime(data.sj_play_e)<nowrq)
                    {
                        wmplayer.currentPlaylist.clear();
                    }
                    playcount++;
                }
            };

            //取消时间
            var systemCanceltime = new Ts_LocalBLL().Get().FirstOrDefault(t => t.bm == "self_set_autocancel")?.value;
            if (!string.IsNullOrEmpty(systemCanceltime))
            {
                // A value that cannot be parsed leaves _totaltime at 0.
                Int32.TryParse(systemCanceltime, out _totaltime);
            }

            var iskt_self_opendoor = new Ts_Parm_ShopBLL().Get().FirstOrDefault(t => t.parmcode == "iskt_self_opendoor")?.parmvalue;
            var self_set_is_yrzs = new Ts_LocalBLL().Get().FirstOrDefault(t => t.bm == "self_set_is_yrzs")?.value;

            //若未开通该设备则不显示开通收银的按钮
            if (iskt_self_opendoor != "1")
            {
                this.btnKsgwNoSmld.Visible = true;
                this.btnKsgw.Visible = this.btnSmld.Visible = false;
            }

            int resendTime = 0;

            // Hour of the day for the daily resend. A missing, zero or negative value falls back
            // to 6.
            Int32.TryParse(new IniUtil(PublicUtil.SettingIni).GetValue("Remember", "ResendTime"), out resendTime);
            if (resendTime <= 0) resendTime = 6;

            // A Windows Forms timer ticks on the UI thread, so its handler can touch controls
            // directly. The handler stops the timer at the start and restarts it at the end, so
            // each next second is counted from the end of the previous tick.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 1000 };
            bool flag_executed = false;
            timer.Tick += (_o, _e) =>
            {
                timer.Stop();
                if (CartContainer.Visible)
                {
                    _countdown--;
                    btnCancelled.Text = string.Format("取消交易({0})", _countdown);
                    // Reaching 0 calls Cancelled, which shows the welcome panel, so later ticks
                    // take the branch below until a new sale starts.
                    if (_countdown <= 0)
                    {
                        Log.Info($"自动取消交易");
                        Cancelled();
                    }
                }
                else if (AdvertContainer.Visible)
                {
                    // While idle on the welcome panel, the form pulls itself back to the
                    // foreground every second.
                    if (Handle != GetForegroundWindow())
                    {
                        SetForegroundWindow(Handle);
                    }

                    DateTime now = DateTime.Now;

                    //有人值守则无法开门
                    if (!string.IsNullOrEmpty(self_set_is_yrzs))
                    {
                        var split = self_set_is_yrzs.Split('|');
                        var is_yrzs = split[0];
                        var zt_yrzs = split[1];
                        var ksrq_yrzs = split[2];
                        var jsrq_yrzs = split[3];

                        // Maps the weekday to 1 for Monday through 7 for Sunday. With fields
                        // "1|135|start|end", a Wednesday (3) between start and end counts as
                        // staffed, while a Saturday (6) does not.
                        var week = now.DayOfWeek == System.DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;

                        // A disabled door or a staffed period shows only the wide start button.
                        // Otherwise the start and leave buttons are shown side by side.
                        if (iskt_self_opendoor != "1" ||
                            (
                            is_yrzs == "1"
                            && zt_yrzs.Contains(week.ToString())
                            && DateTime.Compare(now, Convert.ToDateTime(ksrq_yrzs)) >= 0
                            && DateTime.Compare(now, Convert.ToDateTime(jsrq_yrzs)) <= 0
                            ))
                        {
                            this.btnKsgwNoSmld.Visible = true;
                            this.btnKsgw.Visible = this.btnSmld.Visible = false;
                        }
                        else
                        {
                            this.btnKsgwNoSmld.Visible = false;
                            this.btnKsgw.Visible = this.btnSmld.Visible = true;
                        }
                    }
                    //播放视频
                    if (adverts != null && adverts.Count > 0 && Directory.Exists(advertPath) && wmplayer.currentPlaylist.count <= 0)
                    {
                        // 获取指定路径下面的所有资源文件
                        DirectoryInfo theFolder = new DirectoryInfo(advertPath);
                        FileInfo[] fileInfos = theFolder.GetFiles("*");

                        if (fileInfos != null && fileInfos.Count() > 0)
                        {
                            foreach (var item in adverts)
                            {
                                var file = fileInfos.FirstOrDefault(t => t.Name == item.filename);
                                if (file != null && DateTime.Parse(item.rq_play_b) <= now && DateTime.Parse(item.rq_play_e) >= now && DateTime.Parse(item.sj_play_b) <= now && DateTime.Parse(item.sj_play_e) >= now)
                                {
                                    wmplayer.currentPlaylist.name = file.Name;
                                    wmplayer.currentPlaylist.appendItem(wmplayer.newMedia(file.FullName));
                                }
                            }
                            // If no advert qualifies, the player panel is hidden so the welcome
                            // images show through. Otherwise the player is shown and started.
                            if (wmplayer.currentPlaylist.count <= 0)
                            {
                                if (wmplayerBack.Visible)
                                {
                                    wmplayerBack.Visible = false;
                                }
                            }
                            else
                            {
                                wmplayerBack.Visible = true;
                                wmplayer.Ctlcontrols.play();
                            }
                        }
                    }
                }

                //删除无用数据
                if (DateTime.Now.Hour == 3 && DateTime.Now.Day != executed)
                {
                    ExecuteDelete();
                }
                else if (DateTime.Now.Hour == 4)
                {
                    //重启写日志
                    var dt = new IniUtil(PublicUtil.SettingIni).GetValue("Restart", "DateTime");
                    if (AdvertContainer.Visible)
                    {
                        // The restart happens only while the welcome panel is shown, so no sale is
                        // interrupted. The date is written before restarting, so the restarted
                        // program does not restart again during the same hour.
                        if (DateTime.Now.ToString("yyyy-MM-dd") != dt)
                        {
                            new IniUtil(PublicUtil.SettingIni).SetValue("Restart", "DateTime", DateTime.Now.ToString("yyyy-MM-dd"));
                            SystemUtil.Restart();
                        }
                    }
                }
                else if (DateTime.Now.Hour == resendTime && !flag_executed)
                {
                    flag_executed = true;
                    AsyncResend();

                }
                else if (DateTime.Now.Second == 10)
                {
                    ClearMemory();
                }
                timer.Start();
            };
            timer.Start();

            // The upload loop starts only under its own setting. The resend runs once now and once
            // more at the resend hour.
            AsyncUpload();
            AsyncResend();
        }

        private void ExecuteDelete()
        {
            // The delete runs on a background thread so the UI timer is not held up. It does not
            // keep the process alive.
            new Thread(() =>
            {
                // The day is recorded as soon as the thread starts, before the delete itself runs.
                executed = DateTime.Now.Day;
                Log.Info($"开始执行删除历史单据业务");
                // Deletes history older than 30. A failure is logged: an exception left on this
                // thread would end the whole program.
                try
                {
                    new DeleteDataBLL().DeleteHistory(30);
                    Log.Info($"执行删除历史单据业务完成");
                }
                catch (Exception ex)
                {
                    Log.Error($"执行删除历史单据业务异常：{ex}");
                }
                Thread.CurrentThread.Abort();

            })
            { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sees every message before it is dispatched. A message with code 0x0201 restarts the idle
        /// countdown. Returning false lets every message go on to its control unchanged.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == 0x0201)
            {
                _countdown = _totaltime;
            }
            return false;
        }

        /// <summary>
        /// Double-clicking the empty 40-pixel label in the header's top-right corner opens FrmEDI
        /// as a modal dialog.
        /// </summary>
        private void MainLeftTOP_DoubleClick(object sender, EventArgs e)
        {
            using (FrmEDI form = new FrmEDI())
            {
                form.ShowDialog(this);
                form.Dispose();
            }
        }

        /// <summary>
        /// Double-clicking the logo opens FrmLogout as a modal dialog.
        /// </summary>
        private void Logo_DoubleClick(object sender, EventArgs e)
        {
            using (FrmLogout form = new FrmLogout())
            {
                form.ShowDialog(this);
                form.Dispose();
            }
        }

        /// <summary>
        /// Lets the customer pick or change a member, updates the member label, and then reprices
        /// the cart for the chosen member, or for no member at all.
        /// </summary>
        private async void Member_Click(object sender, EventArgs e)
        {
            using (FrmMember form = new FrmMember(member))
            {
                form.TransfEvent += hy =>
                {
                    member = hy;
                };
                // DialogResult.No leaves the label, function.Tag and the prices untouched. Any
                // other result goes on to the update below.
                if (form.ShowDialog(this) == DialogResult.No)
                {
                    form.Dispose();
                    return;
                }
                form.Dispose();
            }

            var s = string.Empty;

            if (member != null)
            {
                var name = member.baseinfo.name;
                // This masks the member name. "张三丰" becomes "张*丰", "张三" becomes "张*", and a single
                // character "张" becomes "张*". A member without a name shows none.
                if (!string.IsNullOrEmpty(name))
                {
                    s = s + name.Substring(0, 1);
                    if (name.Length > 2)
                    {
                        s = s + name.Substring(name.Length - 1, 1);
                    }

                    s = s.Insert(1, "*");
                }
                this.btnMember.Text = "      " + s;
                // function.Tag holds the same member, and it is cleared to null in the other
                // branch and when a sale ends.
                function.Tag = member;
            }
            else
            {
                function.Tag = null;
                this.btnMember.Text = "      我是会员";
            }

            //有会员卡号则生成会员价
            BaseResult br = new BaseResult();
            // The repricing runs on the UI thread, between its messages, as a scan's does: a scan,
            // a +/- or a cancel then never changes the lines while they are repriced.
            br = await Task.Factory.StartNew(() =>
            {

                if (container.Tag is List<Model.Line> value)
                {
                    lines = value;
                }
                PriceFactory factory = new PriceFactory();
                br = factory.Create().Execute(member, ref lines, false);
                return br;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());

            if (br.Success)
            {
                // After a successful repricing, the view returns to the first page.
                BuildControls._pageindex = 0;
                BuildControls.Fill(container, lines);
            }
        }

        /// <summary>
        /// Checks that the cart has lines, prices it with the final argument set to true, offers
        /// any promotion gifts, and opens FrmPay with the member and the resulting lines.
        /// </summary>
        private async void Payment_Click(object sender, EventArgs e)
        {
            RecycleUtil.ClearMemory();
            if (container.Tag is List<Model.Line> value)
            {
                lines = value;
            }

            if (lines == null || lines.Count <= 0)
            {
                using (MessagePrompt message = new MessagePrompt("请扫码录入商品"))
                {
                    message.ShowDialog(this);
                    message.Dispose();
                }
                return;
            }

            BaseResult br = new BaseResult();

            // On the UI thread, as in Member_Click.
            br = await Task.Factory.StartNew(() =>
            {
                PriceFactory factory = new PriceFactory();
                br = factory.Create().Execute(member, ref lines, true);
                return br;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.FromCurrentSynchronizationContext());

            // A pricing failure shows its first message and stops before the gift and payment
            // dialogs open.
            if (!br.Success)
            {
                using (MessagePrompt message = new MessagePrompt(br.Message.FirstOrDefault()))
                {
                    message.ShowDialog(this);
                    message.Dispose();
                }
                return;
            }
            // Gift lines are added to lines here, before FrmPay receives the list.
            SelectLargess(br);
            using (FrmPay form = new FrmPay(member, lines))
            {
                form.ShowDialog(this);
                form.Dispose();
            }

        }
        /// <summary>
        /// 促销赠品
        /// </summary>
        /// <param name="br"></param>
        private void SelectLargess(BaseResult br)
        {
            // Gifts come from the pricing result's Data. If Data is not a non-empty List<Largess>,
            // no dialog opens.
            var zps = br.Data as List<Largess>;

            if (zps != null && zps.Any())
            {
                using (FrmLargess form = new FrmLargess())
                {
                    form.TransfEvent += new FrmLargess.TransfDelegate(largess =>
                    {
                        foreach (var item in largess)
                        {
                            foreach (var lar in item.LargessDetails)
                            {
                                // Each chosen gift's barcode is looked up as if it had been
                                // scanned. A barcode that is not found, or a result that is not a
                                // Line, is skipped.
                                var br_line = new CodeSpBLL().Execute(lar?.barcode);
                                if (br_line.Success)
                                {
                                    //标识赠品/加价购商品
                                    Line line = br_line.Data as Line;
                                    if (line != null)
                                    {
                                        // Every price field gets the promotion price, and je is
                                        // the quantity times that price: 2 at 1.5 gives 3.0. A
                                        // price of 0 marks a free gift (flag_zs), and a positive
                                        // price marks an added-price item (flag_zs_jj).
                                        line.sl = lar.sl;
                                        line.dj = item.id_dj_largess;
                                        line.dj_ls = item.id_dj_largess;
                                        line.dj_hy = item.id_dj_largess;
                                        line.dj_hy2 = item.id_dj_largess;
                                        line.dj_hy3 = item.id_dj_largess;
                                        line.je = lar.sl * item.id_dj_largess;
                                        // Continues the cart's numbering. Max needs a non-empty
                                        // cart, which Payment_Click has already checked.
                                        line.xh = lines.Max(t => t.xh) + 1;
                                        line.bz = "赠送（加价）商品";
                                        line.flag_zs = item.id_dj_largess == 0;
                                        line.flag_zs_jj = item.id_dj_largess > 0;
                                        line.id_billcx = item.ls_dh;
                                        //如果赠送的数量全部都退了则退赠品，现在取消关系并去掉赠送标记
                                        if (line.sl <= 0)
                                        {
                                            // Because line.sl <= 0 already holds here, the filter
                                            // reduces to matching id_billcx whenever flag_zs or
                                            // flag_zs_jj is true. The zero-quantity gift itself is
                                            // not added.
                                            foreach (var l in lines.Where(t => t.id_billcx == line.id_billcx && (line.flag_zs && line.sl <= 0 || line.flag_zs_jj && line.sl <= 0)))
                                            {
                                                l.id_billcx = "";
                                                l.id_billcx_zsz = "";
                                                l.sl_cx = 0;
                                                l.rulename_cx = "";
                                                l.cx_rule_name = "";
                                                l.rulename_cx_zsz = "";
                                                l.cx_examine = "";
                                                l.cx_style_name = "";
                                                l.cx_zh_group = "";
                                                l.preferential = "";
                                                l.style = "";
                                                l.sl_cx_zsz = 0;
                                                l.exec_zs_cx = false;
                                            }
                                            continue;
                                        }

                                        lines.Add(line);
                                    }
                                }
                            }
                        }
                        // Once all chosen gifts have been handled, the cart is recalculated and
                        // redrawn.
                        new RefreshFormula().Refresh(ref lines);
                        BuildControls.Fill(container, lines);
                    });
                    form.promoteLargess = zps;

                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Checks a code, makes sure the cart panel is showing, and then handles the code by type:
        /// a goods barcode adds a priced line, and a coupon-type code opens FrmPayScan. Anything
        /// else ends in a spoken prompt.
        /// </summary>
        private void Receive(string code)
        {
            Log.Info($"接收条码值{code}");
            //补充扫码的验证
            if(string.IsNullOrEmpty(code))
            {
                return;
            }
            // When Barcode/Length is set in the ini, shorter codes are refused with a message.
            var barcodelen = new IniUtil(Utility.PublicUtil.SettingIni).GetValue("Barcode", "Length");
            // For example, with Length set to 13, an 8-character code is refused. With no value
            // set, any length is accepted.
            if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(barcodelen) && code.Length < Convert.ToInt32(barcodelen))
            {
                new HardwareHandle().AsyncCall(VoiceType.删除, 0);
                using (MessagePrompt message = new MessagePrompt("条码不完整，请重新扫描", 8))
                {
                    message.ShowDialog(this);
                }
                return;
            }

            // Any code containing "http" is refused.
            if (!string.IsNullOrEmpty(code) && code.Contains("http"))
            {
                new HardwareHandle().AsyncCall(VoiceType.删除, 0);
                using (MessagePrompt message = new MessagePrompt("您可能扫描到商品二维码\r\n请对准商品条形码进行扫描", 8))
                {
                    message.ShowDialog(this);
                    message.Dispose();
                }
                return;
            }
            // The first accepted code of a sale shows the totals strip and removes the scan-guide
            // background from the product area.
            if (!statistical.Visible)
            {
                statistical.Visible = true;
                container.BackgroundImage = null;
            }
            // Hiding the welcome panel raises its VisibleChanged handler, which shows the cart.
            // The countdown then restarts from the full timeout.
            AdvertContainer.Hide();
            _countdown = _totaltime;

            var type = CodeTranslator.To(code);
            BaseResult br = new BaseResult { Success = true };
            if (type == PayType.商品条码)
            {
                br = new CodeSpBLL().Execute(code);
                if (br.Success)
                {
                    Log.Info($"     处理商品小票");
                    var line = (Line)br.Data;
                    if (container.Tag is List<Model.Line> value)
                    {
                        lines = value;
                    }
                    if (lines != null && lines.Count > 0)
                    {
                        // New lines are numbered one past the highest xh in the cart. The first
                        // line of a sale keeps the xh it came with.
                        line.xh = lines.Max(t => t.xh) + 1;
                    }
                    lines.Add(line);
                    Log.Info($"     会员价与特价");
                    PriceFactory factory = new PriceFactory();
                    // Each added line reprices the whole cart for the current member, which may be
                    // null.
                    factory.Create().Execute(member, ref lines);
                    Log.Info($"     语音播报与灯");
                    new HardwareHandle().AsyncCall(VoiceType.新增, 0);
                    Log.Info($"     展示界面数据");
                    BuildControls.Fill(container, lines);
                    Log.Info($"     界面展示完成");
                    return;
                }
            }

            // Coupon-type codes are handled only when PreSk succeeds for the current cart. A
            // failure falls through to the message below.
            if (type == PayType.券 || type == PayType.券包 || type == PayType.抵现)
            {
                br = new SkLsSelfBLL().PreSk(member, ref lines);
                if (br.Success)
                {
                    using (FrmPayScan form = new FrmPayScan(member, lines, type, code))
                    {
                        form.ShowDialog(this);
                        Log.Info($"     释放[{form.Text}]");
                        form.Dispose();
                    }
                    return;
                }
            }

            // A failed lookup shows its own message. An unrecognised type uses the default result
            // built above, and an empty message becomes the generic "unrecognised barcode" text.
            var msg = br.Message.FirstOrDefault();
            if (string.IsNullOrEmpty(msg))
            {
                msg = "未识别的条码";
            }
            Log.Info($"     {msg}");
            new HardwareHandle().AsyncCall(VoiceType.删除, 0);
            using (MessagePrompt message = new MessagePrompt(msg))
            {
                message.ShowDialog(this);
                message.Dispose();
            }
        }

        /// <summary>
        /// All of the reset work lives in AdvertContainer's VisibleChanged handler, so showing the
        /// panel is enough.
        /// </summary>
        private void Cancelled()
        {
            AdvertContainer.Show();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+F11 opens FrmResend and Ctrl+F12 opens FrmSqlQuery. In both cases the key still
            // goes on to the base handling.
            if (keyData == (Keys.F11 | Keys.Control))
            {
                new FrmResend().ShowDialog(this);
            }
            else if (keyData == (Keys.F12 | Keys.Control))
            {
                new FrmSqlQuery().ShowDialog(this);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Hiding the welcome panel starts a sale through its VisibleChanged handler.
        /// </summary>
        private void GoShopping_Click(object sender, EventArgs e)
        {
            AdvertContainer.Hide();
        }

        /// <summary>
        /// 离店
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Smld_Click(object sender, EventArgs e)
        {
            AdvertContainer.Hide();
            using (var form = new FrmShopLeave())
            {
                form.ShowDialog(this);
            }
            AdvertContainer.Show();
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);


        /// <summary>
        /// Ends the process at once, together with the upload loop and any other threads it has
        /// started.
        /// </summary>
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Environment.Exit(0);
        }

        #region 回收内存

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern int SetProcessWorkingSetSize(
                   IntPtr process,
                   int minimumWorkingSetSize,
              int maximumWorkingSetSize
       );

        /// <summary>
        /// Forces a full garbage collection. Then, on Windows NT, it passes -1 for both limits,
        /// which asks Windows to trim this process's working set.
        /// </summary>
        private void ClearMemory()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
            }
        }
        #endregion

        /// <summary>
        /// Runs only when the frxs_api setting is exactly "1". The loop then checks once a minute
        /// for pending bills and calls OrderAdd whenever there are any, for as long as the process
        /// runs.
        /// </summary>
        private void AsyncUpload()
        {
            //是否新零售对接，否则不启动
            var ss_frxs_license = new Ts_LocalBLL().Get().FirstOrDefault(t => t.bm == "frxs_api")?.value ?? string.Empty;
            if (ss_frxs_license != "1") { return; }

            ServiceBLL serviceBLL = new ServiceBLL();
            Td_Id_BillBLL td_Id_BillBLL = new Td_Id_BillBLL();
            Task.Run(() =>
            {
                while (true)
                {
                    // A failed round is logged and the next one runs a minute later.
                    try
                    {
                        if (td_Id_BillBLL.GetCount() > 0)
                        {
                            serviceBLL.OrderAdd();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"订单上传异常：{ex}");
                    }
                    Thread.Sleep(60*1000);
                }
            });
        }

        /// <summary>
        /// Resends the records from midnight at the start of the previous day up to the current
        /// moment. When both Remember/ReSendRqB and Remember/ReSendRqE are set in Setting.ini,
        /// those two values are used instead. The work runs on the thread pool.
        /// </summary>
        private void AsyncResend()
        {
            ResendBLL ResendBLL = new ResendBLL();
            Task.Run(() =>
            {
                var rqB = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00");
                var rqE = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

                IniUtil iniUtil = new IniUtil(AppDomain.CurrentDomain.BaseDirectory + "Setting.ini");
                var rqb = iniUtil.GetValue("Remember", "ReSendRqB");
                var rqe = iniUtil.GetValue("Remember", "ReSendRqE");
                if (!string.IsNullOrEmpty(rqb) && !string.IsNullOrEmpty(rqe))
                {
                    rqB = rqb;
                    rqE = rqe;
                }

                ResendBLL.Resend(rqB, rqE);
            });
        }
    }
}
