/*
 * Shows a member kiosk dialog in one of two modes, chosen by whether the constructor gets a
 * member. With no member, the keypad login panel asks for a card number or phone. Enter or the
 * confirm button runs Comfirm_Click, which searches on a worker thread through MemberBLL. On a
 * single match it hands the member to TransfEvent subscribers and closes; otherwise it plays a
 * voice prompt and shows a message. With a member, the info panel is filled with the masked name,
 * level, balance, points, discount and expiry date, and the level badge gets a rounded outline
 * drawn by Label_Paint, Draw and DrawRoundRect.
 */
using BLL;
using Model;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using UI.Properties;
using Utility;

using Model.Enums;

namespace UI
{
    /// <summary>
    /// Each instance runs in exactly one mode; the panel for the other mode stays hidden for the
    /// form's lifetime.
    /// </summary>
    public class FrmMember : FrmBase
    {
        /// <summary>
        /// Signature used to pass the member found by a successful lookup back to the form's owner.
        /// </summary>
        public delegate void TransfDelegate(Member member);

        /// <summary>
        /// Raised at most once per form, from Comfirm_Click when the search returns a single
        /// Member, just before the form closes.
        /// </summary>
        public event TransfDelegate TransfEvent;

        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private IContainer components;
        private Panel memberLogin;
        private Label btnExit;
        public Label lblTitle;
        private UCNumKeyboard ucNumKeyboard1;
        private Label comfirm;
        private Panel memberInfo;
        private Label lblLine;
        private Label lblYxq;
        private Label lblYh;
        private Label lblJf;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label lblYe;
        private Label label5;
        private Label lblLevel;
        private Label lblName;
        private PictureBox member_head;
        private Label label6;
        /// <summary>
        /// Holds the typed card number or phone; Comfirm_Click reads its Value as the search key.
        /// </summary>
        private TextBoxEx txtTextBox;
        /// <summary>
        /// Set while a search runs, so a second Enter starts no second search. It is cleared when
        /// the search ends, however it ends, so the user can search again.
        /// </summary>
        private bool _searching;

        /// <summary>
        /// A null member selects lookup mode; any other member selects display mode and fills the
        /// labels from it.
        /// </summary>
        public FrmMember(Member member = null)
        {
            InitializeComponent();
            if (member == null)
            {
                // The taller 1200 height fits the keypad layout, whose panel docks to fill the
                // padded client area.
                this.Height = 1200;
                this._Radius = 80;
                memberInfo.Visible = false;
                //查找会员
                new HardwareHandle().AsyncCall(VoiceType.OpenCheck);
            }
            else
            {
                // Display mode uses a square 800 form around the 700x700 info panel.
                this.Height = 800;
                this.Width = 800;
                this._Radius = 0;
                this._Radius = 120;
                memberLogin.Visible = false;
                memberInfo.Visible = true;
                
                var bounds = Screen.PrimaryScreen.Bounds;
                // Centres the form on the primary screen using the info panel's 700x700 size
                // rather than the form's own size.
                this.Location = new Point((bounds.Width - memberInfo.Width) / 2, (bounds.Height - memberInfo.Height) / 2);

                if (member == null)
                {
                    return;
                }

                // Masks the name to its first and last character with a star after the first.
                // "张三丰" becomes "张*丰", "张三" becomes "张*" and "张" becomes "张*". An empty name
                // leaves the label blank.
                var name = member.baseinfo?.name;
                var newName = string.Empty;
                if (!string.IsNullOrEmpty(name))
                {
                    newName += name.Substring(0, 1);
                    if (name.Length > 2)
                    {
                        newName += name.Substring(name.Length-1, 1);
                    }
                    newName = newName.Insert(1, "*");
                }
                lblName.Text = newName;
                // These reads use baseinfo, je and jf directly, so display mode needs all three
                // set on the member.
                lblLevel.Text = member.baseinfo.mc_hyfl;
                decimal _je_qm;
                // A failed parse leaves the value at 0, so a missing amount counts as zero rather
                // than throwing.
                decimal.TryParse(member.je.je_qm + "", out _je_qm);//现金金额
                decimal _je_qm_zs;
                decimal.TryParse(member.je.je_qm_zs + "", out _je_qm_zs);//赠送金额
                // The displayed balance is cash plus gifted amount.
                var je_qm = _je_qm + _je_qm_zs;
                // With cash "100.5" and gift "20", the sum is 120.5, which Digit formats with the
                // shared amount-digit setting after the ¥ sign.
                lblYe.Text = "¥" + je_qm.Digit(BuildControls._je_digit);
                decimal _jf_qm;
                // Points are parsed the same way, so unreadable points show as 0; Digit(0) formats
                // them with no decimals.
                decimal.TryParse(member.jf.jf_qm + "", out _jf_qm);
                lblJf.Text = _jf_qm.Digit(0) + "";
                // A rate strictly between 0 and 1 is shown as tenths, so 0.85 becomes "8.5折".
                if (member.baseinfo.zk < 1 && member.baseinfo.zk > 0)//小于1
                {
                    lblYh.Text = Convert.ToDecimal(member.baseinfo.zk * 10).ToString("0.##") + "折";
                }
                else if(member.baseinfo.zk >= 1 && member.baseinfo.flag_yhlx == 1)//无优惠
                {
                    lblYh.Text = "无";
                }
                else
                {
                    lblYh.Text = "会员价";
                }
                
                // Convert.ToDateTime throws on text it cannot parse.
                lblYxq.Text = Convert.ToDateTime(member.baseinfo.rq_e).ToString("yyyy.MM.dd");

                // The level badge outline is drawn on every repaint of that label only.
                lblLevel.Paint += Label_Paint;
            }
        }

        private void Label_Paint(object sender, PaintEventArgs e)
        {
            // The radius passed is the label height, and the arc diameter equals it, so the badge
            // ends are fully rounded.
            Draw((sender as Label).ClientRectangle, e.Graphics, (sender as Label).Height);
            base.OnPaint(e);
        }

        /// <summary>
        /// The pen and path are created and disposed on every paint, so no drawing objects outlive
        /// the call.
        /// </summary>
        private void Draw(Rectangle rectangle, Graphics g, int _radius)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The width and height are trimmed by 2 and 1 so the stroke stays inside the label.
            using (Pen pen = new Pen(Color.FromArgb(255, 151, 0)))
            using (GraphicsPath path = DrawRoundRect(rectangle.X, rectangle.Y, rectangle.Width - 2, rectangle.Height - 1, _radius))
            {
                g.DrawPath(pen, path);
            }
        }

        /// <summary>
        /// The right and bottom arcs are placed from width and height alone. These act as far-edge
        /// coordinates, so the shape matches the size only when x and y are 0.
        /// </summary>
        public static GraphicsPath DrawRoundRect(int x, int y, int width, int height, int radius)//x,y为要画的矩形的x,y坐标 width,height为要画的矩形的宽高 radius是角的弧度
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(x, y, radius, radius, 180, 90);//左上角
            gp.AddArc(width - radius, y, radius, radius, 270, 90);//右上角
            gp.AddArc(width - radius, height - radius, radius, radius, 0, 90);//右下角
            gp.AddArc(x, height - radius, radius, radius, 90, 90);//左下角
            gp.CloseAllFigures();
            return gp;
        }

        /// <summary>
        /// Shared by the close icon on both panels, so one handler serves both modes.
        /// </summary>
        private void Close_Click(object sender, EventArgs e)
        {
            // DialogResult is set to No only when the info panel is closed. Closing the login
            // keypad keeps the default result.
            if (memberInfo.Visible)
            {
                DialogResult = DialogResult.No;
            }
            this.Close();
        }


        /// <summary>
        /// 拦截输入框的Enter事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // KeyPreview is on, so Enter from any control, including the keypad, starts a lookup.
            if (keyData == Keys.Enter)
            {

                // Null sender and args are passed because Comfirm_Click ignores them. The key
                // still goes on to the base handler afterwards.
                this.Comfirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Runs the lookup: it guards against a re-entry, rejects empty input, searches off the UI
        /// thread and then branches on the result.
        /// </summary>
        private async void Comfirm_Click(object sender, EventArgs e)
        {
            if (_searching)
            {
                return;
            }
            var phone = txtTextBox.Value;
            // An empty entry is rejected before any search is made.
            if (string.IsNullOrEmpty(phone))
            {
                new MessagePrompt("请输入会员卡号/手机号", 5).ShowDialog(this);
                return;
            }
            // The flag is set only after the empty check, so a rejected entry never blocks later
            // searches.
            _searching = true;
            // The mask blocks the keypad while the search runs off the UI thread, so the input
            // cannot change mid-query.
            var mask = new MaskPanel(memberLogin);
            comfirm.Text = "会员查询中...";
            var val = new BaseResult();
            try
            {
                // The UI thread stays free during the await. If Search throws, the finally block
                // still restores the button text, the mask and the flag before the exception
                // leaves the handler.
                val = await Task.Run(() => new MemberBLL().Search(phone));
            }
            finally
            {
                comfirm.Text = "确认";
                mask.Dispose();
                _searching = false;
            }
            // Several matches come back as a list with Success true: that goes to the message
            // branch ("查询到多个会员信息") and the customer types the full phone or card.
            if (val.Success && val.Data is Member)
            {
                // The found member is handed to the subscriber before the form closes.
                TransfEvent.Invoke((Member)val.Data);
                // Closing follows the event, so the subscriber can act on the member while this
                // form is still open.
                this.Close();
            }
            else
            {
                //查询失败
                new HardwareHandle().AsyncCall(VoiceType.NoHyMsg);
                // Only the first server message is shown. With none, a fixed not-found text is
                // used.
                var msg = val.Message.FirstOrDefault();
                if (string.IsNullOrEmpty(msg))
                {
                    msg = "未查询到此会员信息！";
                }
                new MessagePrompt(msg, 5).ShowDialog(this);
            }
        }

        /// <summary>
        /// Releases the designer container before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.memberLogin = new System.Windows.Forms.Panel();
            this.txtTextBox = new UI.TextBoxEx();
            this.btnExit = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.ucNumKeyboard1 = new UI.UCNumKeyboard();
            this.comfirm = new System.Windows.Forms.Label();
            this.memberInfo = new System.Windows.Forms.Panel();
            this.lblLine = new System.Windows.Forms.Label();
            this.lblYxq = new System.Windows.Forms.Label();
            this.lblYh = new System.Windows.Forms.Label();
            this.lblJf = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblYe = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lblLevel = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.member_head = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.memberLogin.SuspendLayout();
            this.btnExit.SuspendLayout();
            this.memberInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.member_head)).BeginInit();
            this.SuspendLayout();
            // 
            // memberLogin
            // 
            this.memberLogin.Controls.Add(this.txtTextBox);
            this.memberLogin.Controls.Add(this.btnExit);
            this.memberLogin.Controls.Add(this.ucNumKeyboard1);
            this.memberLogin.Controls.Add(this.comfirm);
            this.memberLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this.memberLogin.Location = new System.Drawing.Point(50, 50);
            this.memberLogin.Name = "memberLogin";
            this.memberLogin.Size = new System.Drawing.Size(840, 1000);
            this.memberLogin.TabIndex = 0;
            // 
            // txtTextBox
            // 
            this.txtTextBox.BackColor = System.Drawing.Color.White;
            this.txtTextBox.Location = new System.Drawing.Point(15, 150);
            this.txtTextBox.Name = "txtTextBox";
            this.txtTextBox.PasswordChar = '\0';
            this.txtTextBox.Prompt = "请输入会员卡号/手机号";
            this.txtTextBox.ReadOnly = false;
            this.txtTextBox.Size = new System.Drawing.Size(800, 120);
            this.txtTextBox.TabIndex = 0;
            this.txtTextBox.Title = "";
            this.txtTextBox.TitleWidth = 0;
            this.txtTextBox.Value = "";
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.Controls.Add(this.lblTitle);
            this.btnExit.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnExit.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnExit.ForeColor = System.Drawing.Color.Transparent;
            this.btnExit.Image = global::UI.Properties.Resources.close;
            this.btnExit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnExit.Location = new System.Drawing.Point(0, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(840, 80);
            this.btnExit.TabIndex = 2;
            this.btnExit.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnExit.Click += new System.EventHandler(this.Close_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(736, 80);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "会员登录";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucNumKeyboard1
            // 
            this.ucNumKeyboard1.BackColor = System.Drawing.Color.Transparent;
            this.ucNumKeyboard1.Location = new System.Drawing.Point(15, 330);
            this.ucNumKeyboard1.Name = "ucNumKeyboard1";
            this.ucNumKeyboard1.Size = new System.Drawing.Size(800, 534);
            this.ucNumKeyboard1.TabIndex = 1;
            // 
            // comfirm
            // 
            this.comfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.comfirm.BackColor = System.Drawing.Color.Transparent;
            this.comfirm.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.comfirm.ForeColor = System.Drawing.Color.White;
            this.comfirm.Image = global::UI.Properties.Resources.button_d;
            this.comfirm.Location = new System.Drawing.Point(15, 880);
            this.comfirm.Name = "comfirm";
            this.comfirm.Size = new System.Drawing.Size(800, 120);
            this.comfirm.TabIndex = 3;
            this.comfirm.Text = "确认";
            this.comfirm.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.comfirm.Click += new System.EventHandler(this.Comfirm_Click);
            // 
            // memberInfo
            // 
            this.memberInfo.Controls.Add(this.lblLine);
            this.memberInfo.Controls.Add(this.lblYxq);
            this.memberInfo.Controls.Add(this.lblYh);
            this.memberInfo.Controls.Add(this.lblJf);
            this.memberInfo.Controls.Add(this.label4);
            this.memberInfo.Controls.Add(this.label3);
            this.memberInfo.Controls.Add(this.label2);
            this.memberInfo.Controls.Add(this.lblYe);
            this.memberInfo.Controls.Add(this.label5);
            this.memberInfo.Controls.Add(this.lblLevel);
            this.memberInfo.Controls.Add(this.lblName);
            this.memberInfo.Controls.Add(this.member_head);
            this.memberInfo.Controls.Add(this.label6);
            this.memberInfo.Location = new System.Drawing.Point(50, 50);
            this.memberInfo.Name = "memberInfo";
            this.memberInfo.Size = new System.Drawing.Size(700, 700);
            this.memberInfo.TabIndex = 0;
            // 
            // lblLine
            // 
            this.lblLine.AutoEllipsis = true;
            this.lblLine.BackColor = System.Drawing.Color.Transparent;
            this.lblLine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblLine.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblLine.ForeColor = System.Drawing.Color.Gray;
            this.lblLine.Location = new System.Drawing.Point(15, 223);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(660, 32);
            this.lblLine.TabIndex = 1;
            this.lblLine.Text = "---------------------------------------------------------------------------------";
            this.lblLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblYxq
            // 
            this.lblYxq.BackColor = System.Drawing.Color.Transparent;
            this.lblYxq.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblYxq.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblYxq.Location = new System.Drawing.Point(277, 558);
            this.lblYxq.Name = "lblYxq";
            this.lblYxq.Size = new System.Drawing.Size(300, 66);
            this.lblYxq.TabIndex = 11;
            this.lblYxq.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblYh
            // 
            this.lblYh.BackColor = System.Drawing.Color.Transparent;
            this.lblYh.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblYh.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblYh.Location = new System.Drawing.Point(277, 467);
            this.lblYh.Name = "lblYh";
            this.lblYh.Size = new System.Drawing.Size(300, 66);
            this.lblYh.TabIndex = 10;
            this.lblYh.Text = "会员价";
            this.lblYh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblJf
            // 
            this.lblJf.BackColor = System.Drawing.Color.Transparent;
            this.lblJf.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblJf.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblJf.Location = new System.Drawing.Point(277, 376);
            this.lblJf.Name = "lblJf";
            this.lblJf.Size = new System.Drawing.Size(300, 66);
            this.lblJf.TabIndex = 4;
            this.lblJf.Text = "0";
            this.lblJf.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label4.Location = new System.Drawing.Point(92, 558);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(175, 66);
            this.label4.TabIndex = 7;
            this.label4.Text = "有效期：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label3.Location = new System.Drawing.Point(92, 467);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(175, 66);
            this.label3.TabIndex = 6;
            this.label3.Text = "权益：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.label2.Location = new System.Drawing.Point(92, 376);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(175, 66);
            this.label2.TabIndex = 5;
            this.label2.Text = "积分：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblYe
            // 
            this.lblYe.BackColor = System.Drawing.Color.Transparent;
            this.lblYe.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblYe.ForeColor = System.Drawing.Color.FromArgb(255, 151, 0);
            this.lblYe.Location = new System.Drawing.Point(277, 285);
            this.lblYe.Name = "lblYe";
            this.lblYe.Size = new System.Drawing.Size(300, 66);
            this.lblYe.TabIndex = 3;
            this.lblYe.Text = "¥0.00";
            this.lblYe.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(255, 151, 0);
            this.label5.Location = new System.Drawing.Point(92, 285);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(175, 66);
            this.label5.TabIndex = 2;
            this.label5.Text = "余额：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLevel
            // 
            this.lblLevel.AutoSize = true;
            this.lblLevel.BackColor = System.Drawing.Color.Transparent;
            this.lblLevel.Font = new System.Drawing.Font("微软雅黑", 16F);
            this.lblLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblLevel.ForeColor = System.Drawing.Color.FromArgb(255, 151, 0);
            this.lblLevel.Location = new System.Drawing.Point(143, 172);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Padding = new System.Windows.Forms.Padding(5);
            this.lblLevel.Size = new System.Drawing.Size(10, 40);
            this.lblLevel.TabIndex = 1;
            this.lblLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.lblName.Location = new System.Drawing.Point(145, 104);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(0, 46);
            this.lblName.TabIndex = 0;
            // 
            // member_head
            // 
            this.member_head.Image = global::UI.Properties.Resources.member_head;
            this.member_head.Location = new System.Drawing.Point(15, 100);
            this.member_head.Name = "member_head";
            this.member_head.Size = new System.Drawing.Size(120, 120);
            this.member_head.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.member_head.TabIndex = 27;
            this.member_head.TabStop = false;
            // 
            // label6
            // 
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label6.ForeColor = System.Drawing.Color.Transparent;
            this.label6.Image = global::UI.Properties.Resources.close;
            this.label6.Location = new System.Drawing.Point(615, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 70);
            this.label6.TabIndex = 0;
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label6.Click += new System.EventHandler(this.Close_Click);
            // 
            // FrmMember
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(940, 1100);
            this.Controls.Add(this.memberLogin);
            this.Controls.Add(this.memberInfo);
            this.KeyPreview = true;
            this.Name = "FrmMember";
            this.Padding = new System.Windows.Forms.Padding(50);
            this.Tag = "10";
            this.Text = "会员页";
            this.memberLogin.ResumeLayout(false);
            this.btnExit.ResumeLayout(false);
            this.memberInfo.ResumeLayout(false);
            this.memberInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.member_head)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
