/*
 * Payment-complete dialog with a once-per-second countdown. Each tick decrements _countdown,
 * refreshes the button caption and closes the form at zero, while a tap on the button closes it
 * sooner. Either way, OnFormClosed stops the timer and, if a FrmMain is open, shows its
 * AdvertContainer. The timer starts only when the form is shown, so the countdown runs from the
 * moment it becomes visible.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// 支付完成页：提示取走商品与小票，倒计时结束或点击后关闭，并让主界面回到欢迎页开始下一单。
    /// </summary>
    public class FrmPayFinnish : FrmBase
    {
        /// <summary>
        /// 停留秒数
        /// </summary>
        private const int StaySeconds = 5;

        /// <summary>
        /// A Windows Forms timer: Tick runs on the UI thread, so the handler can update the caption
        /// and call Close directly.
        /// </summary>
        private readonly Timer timer = new Timer() { Interval = 1000 };
        private readonly Label btnFinish;
        private int _countdown = StaySeconds;

        public FrmPayFinnish()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(800, 500);
            this.Padding = new Padding(20);
            this._Radius = 80;
            this.Text = "支付完成";

            Label lblTitle = new Label()
            {
                Text = "支付成功",
                Dock = DockStyle.Top,
                Height = 180,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 60F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(0x1a, 0xad, 0x19),
                TextAlign = ContentAlignment.BottomCenter,
            };
            Label lblTip = new Label()
            {
                Text = "请带好您的商品和小票，欢迎下次光临",
                Dock = DockStyle.Fill,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 36F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(88, 102, 110),
                TextAlign = ContentAlignment.MiddleCenter,
            };
            btnFinish = new Label()
            {
                Dock = DockStyle.Bottom,
                Height = 120,
                Image = Properties.Resources.button,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
                BackColor = Color.FromArgb(255, 102, 0),
                TextAlign = ContentAlignment.MiddleCenter,
            };
            btnFinish.Click += (o, e) => this.Close();
            // The Fill label is added first so the bottom and top docks are laid out before it
            // takes the remaining space.
            this.Controls.Add(lblTip);
            this.Controls.Add(btnFinish);
            this.Controls.Add(lblTitle);
            // Sets the starting caption, "完成(5)", before the first tick.
            ShowCountdown();

            timer.Tick += (o, e) =>
            {
                _countdown--;
                ShowCountdown();
                // Trace: ticks after 1 to 5 seconds show 4, 3, 2, 1, 0; at 0 the form closes, so
                // the 0 caption is visible only briefly.
                if (_countdown <= 0)
                {
                    this.Close();
                }
            };
            this.Shown += (o, e) => timer.Start();
        }

        private void ShowCountdown()
        {
            btnFinish.Text = string.Format("完成({0})", _countdown);
        }

        /// <summary>
        /// 关闭时主界面回到欢迎页：显示欢迎页会清空购物车并关闭其余弹窗（本窗体除外）。
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Stopped first so no further tick fires on a form that is closing.
            timer.Stop();
            base.OnFormClosed(e);
            Log.Info("支付完成页关闭，回到欢迎页");
            // Looks up the main form among open forms instead of holding a reference; when none is
            // open, only the log line is written.
            FrmMain main = Application.OpenForms.OfType<FrmMain>().FirstOrDefault();
            if (main != null)
            {
                main.AdvertContainer.Show();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is a field and not in a components container, so the form disposes it
                // here.
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
