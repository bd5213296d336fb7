/*
 * Shows a modal message box in one of four layouts, chosen by the constructor. They are: a
 * confirm/cancel question (optionally single-button or auto-closing); a notice that closes after a
 * countdown or when it loses activation; a progress notice that stays until its caller closes it;
 * and a failure notice whose confirm button counts down. The outcome comes back through
 * DialogResult: OK from confirm or Return, Cancel from cancel or Space, and No from the close
 * icon, Escape or, in the notice layouts, losing activation. A one-second Timer kept in timers and
 * _interval drives every countdown, while _closing and _progress gate the close and key handlers.
 */
namespace UI {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    
    public class MessagePrompt : FrmBase {
        private Timer timers;
        /// <summary>
        /// Seconds left, set from stay_seconds and lowered by one on each tick.
        /// </summary>
        private int _interval;
        /// <summary>
        /// Assigned only by the failure constructor, so the countdown caption appears only there.
        /// </summary>
        private Label btnConfirm;
        /// <summary>
        /// Base caption of the confirm button that the countdown suffix is appended to; null or
        /// empty turns the suffix off.
        /// </summary>
        private string _showtime;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Question box. With two buttons each is 260 wide: cancel spans x 100–360 and confirm
        /// spans 400–660. auto_off closes the box after stay_seconds with no countdown caption,
        /// since btnConfirm stays null in this layout.
        /// </summary>
        public MessagePrompt(string message, bool single_button = false, bool auto_off = false, string confirm = "确认", string cancel = "取消", int stay_seconds = 5, string custom_str = "") {
            this.InitializeComponent();
            this.Padding = new Padding(20);
            this.Background = UI.Properties.Resources.msgbox3;
            this.Size = new System.Drawing.Size(760, 450);
            int width = this.Width;
            if ((single_button == false)) {
                width = 260;
            }
            Label close = new Label();
            close.BackColor = System.Drawing.Color.Transparent;
            close.Image = UI.Properties.Resources.exit_r;
            close.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            close.Height = 60;
            close.Dock = DockStyle.Top;
            close.Click += new System.EventHandler(this.Close_Click);
            this.Controls.Add(close);
            Label lbltext = new Label();
            lbltext.BackColor = System.Drawing.Color.White;
            lbltext.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lbltext.ForeColor = System.Drawing.Color.FromArgb(88, 102, 110);
            lbltext.Location = new Point(0, close.Bottom);
            lbltext.Size = new System.Drawing.Size(760, 140);
            lbltext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbltext.Text = message;
            this.Controls.Add(lbltext);
            lbltext.Height = string.IsNullOrEmpty(custom_str) ? 200 : 140;
            Label lblstr = new Label();
            lblstr.Text = custom_str;
            lblstr.ForeColor = ColorTranslator.FromHtml("#999999");
            lblstr.Font = new Font(Utility.PublicUtil.DefaultFontName, 28f, FontStyle.Regular, GraphicsUnit.Pixel);
            lblstr.Width = this.Width;
            lblstr.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            lblstr.Location = new Point(0, lbltext.Bottom);
            lblstr.Height = 100;
            this.Controls.Add(lblstr);
            lblstr.Height = string.IsNullOrEmpty(custom_str) ? 40 : 100;
            Label cancelBtn = new Label();
            cancelBtn.BackColor = System.Drawing.Color.White;
            cancelBtn.FlatStyle = FlatStyle.Flat;
            cancelBtn.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            cancelBtn.ForeColor = ColorTranslator.FromHtml("#797979");
            cancelBtn.Location = new Point(100, lblstr.Bottom);
            cancelBtn.Margin = new Padding(0);
            cancelBtn.Size = new System.Drawing.Size(width, 90);
            cancelBtn.Text = cancel;
            cancelBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            cancelBtn.Image = UI.Properties.Resources.cancel;
            cancelBtn.Click += new System.EventHandler(this.Cancel_Click);
            this.Controls.Add(cancelBtn);
            Label confirmBtn = new Label();
            confirmBtn.BackColor = System.Drawing.Color.White;
            confirmBtn.FlatStyle = FlatStyle.Flat;
            confirmBtn.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            confirmBtn.ForeColor = System.Drawing.Color.White;
            confirmBtn.Location = new Point(400, lblstr.Bottom);
            confirmBtn.Margin = new Padding(0);
            confirmBtn.Size = new System.Drawing.Size(width, 90);
            confirmBtn.Text = confirm;
            confirmBtn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            confirmBtn.Image = UI.Properties.Resources.confirm;
            confirmBtn.Click += new System.EventHandler(this.Confirm_Click);
            this.Controls.Add(confirmBtn);
            // Single-button mode hides confirm and stretches cancel across the full width. Its
            // click still goes through Cancel_Click, so the result is Cancel.
            if (single_button) {
                confirmBtn.Visible = false;
                cancelBtn.Location = new Point(0, lblstr.Bottom);
                cancelBtn.Width = this.Width;
                cancelBtn.Image = UI.Properties.Resources.button;
                cancelBtn.ForeColor = System.Drawing.Color.White;
                cancelBtn.Text = "关闭";
            }
            // Countdown: Timers_Elapsed lowers _interval each second and closes the form at 0, so
            // stay_seconds 5 closes on the fifth tick.
            if (auto_off) {
                this._interval = stay_seconds;
                this.timers = new Timer();
                this.timers.Interval = 1000;
                this.timers.Enabled = true;
                this.timers.Tick += new System.EventHandler(this.Timers_Elapsed);
                timers.Start();
            }
        }
        
        /// <summary>
        /// Notice box: the leading line break pushes the message below the warning icon at the top
        /// centre. Clicking either the text or the close strip returns No.
        /// </summary>
        public MessagePrompt(string message, int stay_seconds, System.ComponentModel.BackgroundWorker bw = null) {
            this.InitializeComponent();
            this.Width = 600;
            this.Height = 260;
            this.Padding = new Padding(20);
            this.Background = UI.Properties.Resources.msgbox1;
            Label lbltext = new Label();
            lbltext.BackColor = System.Drawing.Color.Transparent;
            lbltext.Image = UI.Properties.Resources.warning;
            lbltext.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            lbltext.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lbltext.ForeColor = System.Drawing.Color.FromArgb(88, 102, 110);
            lbltext.Dock = DockStyle.Fill;
            lbltext.Padding = new Padding(0, 20, 0, 0);
            lbltext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbltext.Text = "\r\n" + message;
            lbltext.AutoEllipsis = true;
            this.Controls.Add(lbltext);
            // With bw the box becomes a progress notice and returns early. None of the close
            // strip, timer or Deactivate wiring below applies to it.
            if (bw != null) {
                this._progress = true;
                lbltext.BackColor = System.Drawing.Color.White;
                lbltext.Padding = new Padding(100, 0, 0, 0);
                lbltext.Image = UI.Properties.Resources.init;
                lbltext.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
                lbltext.Text = "     " + message;
                lbltext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                return;
            }
            Label close = new Label();
            close.BackColor = System.Drawing.Color.Transparent;
            close.Image = UI.Properties.Resources.exit_r;
            close.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            close.Height = 60;
            close.Dock = DockStyle.Top;
            close.Click += new System.EventHandler(this.Close_Click);
            lbltext.Click += new System.EventHandler(this.Close_Click);
            // The close strip is docked to the top inside lbltext, not on the form itself.
            lbltext.Controls.Add(close);
            // Unlike the question box, this notice always counts down.
            this._interval = stay_seconds;
            this.timers = new Timer();
            timers.Interval = 1000;
            timers.Enabled = true;
            timers.Tick += new System.EventHandler(this.Timers_Elapsed);
            timers.Start();
            // Losing the activation closes the notice with DialogResult.No, so it never lingers
            // behind another window (under Mono with a window manager the form's LostFocus comes
            // already while it is shown).
            this.Deactivate += new System.EventHandler(this.Close_Click);
        }
        
        /// <summary>
        /// Typed notice: Information is the notice variant above, closing after 5 seconds.
        /// </summary>
        public MessagePrompt(string message, MessageProperty.EnumMessageType type, System.ComponentModel.BackgroundWorker bw) : this(message, 5, bw) {
        }
        
        /// <summary>
        /// Failure box: the message appears in large text under the pay_fail icon, msg fills the
        /// middle, and a full-width confirm button docked at the bottom returns OK. Dock layout
        /// takes the last-added control first. So btnConfirm claims the bottom, lblico then lblstr
        /// stack from the top, and lbltext fills what remains.
        /// </summary>
        public MessagePrompt(string message, string msg, string confirm = "重新支付", int stay_seconds = 5) {
            this.InitializeComponent();
            this.Width = 800;
            this.Height = 500;
            this.Padding = new Padding(20);
            this.Background = UI.Properties.Resources.msgbox2;
            Label lbltext = new Label();
            lbltext.BackColor = System.Drawing.Color.White;
            lbltext.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lbltext.ForeColor = System.Drawing.Color.FromArgb(88, 102, 110);
            lbltext.Height = 100;
            lbltext.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbltext.Text = msg;
            lbltext.Dock = DockStyle.Fill;
            this.Controls.Add(lbltext);
            Label lblstr = new Label();
            lblstr.Height = 100;
            lblstr.BackColor = System.Drawing.Color.White;
            lblstr.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblstr.ForeColor = System.Drawing.Color.FromArgb(88, 102, 110);
            lblstr.Dock = DockStyle.Top;
            lblstr.Text = message;
            lblstr.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.Controls.Add(lblstr);
            Label lblico = new Label();
            lblico.Image = UI.Properties.Resources.pay_fail;
            lblico.Height = 145;
            lblico.Dock = DockStyle.Top;
            lblico.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.Controls.Add(lblico);
            int width = this.Width;
            btnConfirm = new Label();
            btnConfirm.BackColor = System.Drawing.Color.White;
            btnConfirm.FlatStyle = FlatStyle.Flat;
            btnConfirm.Font = new System.Drawing.Font(Utility.PublicUtil.DefaultFontName, 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            btnConfirm.ForeColor = System.Drawing.Color.White;
            btnConfirm.Location = new Point(0, 10);
            btnConfirm.Margin = new Padding(0);
            btnConfirm.Size = new System.Drawing.Size(width, 155);
            btnConfirm.Text = confirm;
            btnConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            btnConfirm.Image = UI.Properties.Resources.button;
            btnConfirm.Dock = DockStyle.Bottom;
            btnConfirm.Click += new System.EventHandler(this.Confirm_Click);
            this.Controls.Add(btnConfirm);
            // The countdown is shown on the button: with 5 seconds it reads the confirm caption
            // followed by (4) after the first tick, and the form closes on the tick that reaches
            // 0.
            this._showtime = confirm;
            this._interval = stay_seconds;
            this.timers = new Timer();
            timers.Interval = 1000;
            timers.Enabled = true;
            timers.Tick += new System.EventHandler(this.Timers_Elapsed);
            timers.Start();
            // As in the notice, losing activation closes this box with No.
            this.Deactivate += new System.EventHandler(this.Close_Click);
        }
        
        /// <summary>
        /// Decrements before updating the caption and testing, so the first number shown is
        /// stay_seconds − 1. A stay_seconds of 0 or less closes the form on the first tick.
        /// </summary>
        void Timers_Elapsed(object sender, System.EventArgs e) {
            _interval--;
            if (btnConfirm != null && !string.IsNullOrEmpty(_showtime)) {
                btnConfirm.Text = string.Format("{0}({1})", _showtime, _interval);
            }
            if (_interval <= 0) {
                timers.Stop();
                timers.Dispose();
                this.Close();
            }
        }
        
        /// <summary>
        /// Reached from the cancel button and from Space in ProcessCmdKey, even in layouts that
        /// show no cancel button.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
        
        /// <summary>
        /// Reached from the confirm buttons and from Return, so Return on a notice also closes it
        /// with OK.
        /// </summary>
        private void Confirm_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        
        /// <summary>
        /// Set by the progress variant, which only its caller closes.
        /// </summary>
        private bool _progress;
        
        /// <summary>
        /// Keyboard shortcuts: Escape returns No, Space returns Cancel, and Return returns OK, except
        /// on the progress variant. The key is still passed on to the base handler afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if (this._progress) {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            // Escape goes through Close_Click, so it returns No and does nothing once closing has
            // begun.
            if (keyData == Keys.Escape) {
                this.Close_Click(null, null);
            }
            else if (keyData == Keys.Space) {
                this.Cancel_Click(null, null);
            }
            else if (keyData == Keys.Return) {
                this.Confirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        /// <summary>
        /// Set once closing has begun. Closing takes the activation away, which raises Deactivate again
        /// (under Mono), and Close_Click must not close the form a second time.
        /// </summary>
        private bool _closing;
        
        /// <summary>
        /// Every close path reaches this override: the buttons, timer expiry, Deactivate and any
        /// outside call to Close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            this._closing = true;
            if (this.timers != null) {
                // no countdown tick runs against the closed form
                this.timers.Dispose();
            }
            base.OnFormClosing(e);
        }
        
        /// <summary>
        /// Used by the close strip, clicks on the notice text, Escape and Deactivate. The question
        /// box never hooks Deactivate, so it stays open when it loses activation.
        /// </summary>
        private void Close_Click(object sender, System.EventArgs e) {
            if (this._closing) {
                return;
            }
            this.DialogResult = DialogResult.No;
            this.Close();
        }
        
        /// <summary>
        /// Releases the designer container, if any, before the base form's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Base form settings shared by every layout; each constructor then sets its own size,
        /// padding and background. ShowInTaskbar false keeps the prompt off the taskbar.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(760, 450);
            this.KeyPreview = true;
            this.Name = "MessagePrompt";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
        }
    }
}
