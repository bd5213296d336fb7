namespace UI
{
    partial class FrmMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.btnPayment = new System.Windows.Forms.Label();
            this.btnMember = new System.Windows.Forms.Label();
            this.lblTotalCount = new System.Windows.Forms.Label();
            this.lblTotalAmount = new System.Windows.Forms.Label();
            this.statistical = new System.Windows.Forms.Panel();
            this.flpCount = new System.Windows.Forms.FlowLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.flpAmount = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.container = new System.Windows.Forms.FlowLayoutPanel();
            this.header = new System.Windows.Forms.Panel();
            this.btnEDI = new System.Windows.Forms.Label();
            this.lblLogo = new System.Windows.Forms.Label();
            this.btnCancelled = new System.Windows.Forms.Label();
            this.btnInput = new System.Windows.Forms.Label();
            this.codebox = new System.Windows.Forms.TextBox();
            this.function = new System.Windows.Forms.Panel();
            this.btnBag = new System.Windows.Forms.Label();
            this.PageUp = new System.Windows.Forms.Label();
            this.PageDown = new System.Windows.Forms.Label();
            this.page = new System.Windows.Forms.Panel();
            this.CartContainer = new System.Windows.Forms.Panel();
            this.AdvertContainer = new System.Windows.Forms.Panel();
            this.lblWelcome = new System.Windows.Forms.Panel();
            this.lblButtonback = new System.Windows.Forms.Panel();
            this.btnKsgwNoSmld = new System.Windows.Forms.Label();
            this.btnSmld = new System.Windows.Forms.Label();
            this.btnKsgw = new System.Windows.Forms.Label();
            this.lblCompanylink = new System.Windows.Forms.Label();
            this.wmplayerBack = new System.Windows.Forms.Panel();
            this.wmplayer = new AxWMPLib.AxWindowsMediaPlayer();
            this.statistical.SuspendLayout();
            this.flpCount.SuspendLayout();
            this.flpAmount.SuspendLayout();
            this.header.SuspendLayout();
            this.function.SuspendLayout();
            this.page.SuspendLayout();
            this.CartContainer.SuspendLayout();
            this.AdvertContainer.SuspendLayout();
            this.lblButtonback.SuspendLayout();
            this.wmplayerBack.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wmplayer)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPayment
            // 
            this.btnPayment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPayment.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnPayment.ForeColor = System.Drawing.Color.White;
            this.btnPayment.Image = global::UI.Properties.Resources.pay_go;
            this.btnPayment.Location = new System.Drawing.Point(630, 0);
            this.btnPayment.Name = "btnPayment";
            this.btnPayment.Size = new System.Drawing.Size(380, 120);
            this.btnPayment.TabIndex = 0;
            this.btnPayment.Tag = "scanpay_click";
            this.btnPayment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnPayment.Click += new System.EventHandler(this.Payment_Click);
            // 
            // btnMember
            // 
            this.btnMember.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMember.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnMember.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(102)))), ((int)(((byte)(23)))));
            this.btnMember.Image = global::UI.Properties.Resources.member;
            this.btnMember.Location = new System.Drawing.Point(70, 0);
            this.btnMember.Name = "btnMember";
            this.btnMember.Size = new System.Drawing.Size(380, 120);
            this.btnMember.TabIndex = 0;
            this.btnMember.Tag = "member_click";
            this.btnMember.Text = "      我是会员";
            this.btnMember.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnMember.Click += new System.EventHandler(this.Member_Click);
            // 
            // lblTotalCount
            // 
            this.lblTotalCount.AutoSize = true;
            this.lblTotalCount.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalCount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTotalCount.Font = new System.Drawing.Font("微软雅黑", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTotalCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.lblTotalCount.Location = new System.Drawing.Point(0, 0);
            this.lblTotalCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblTotalCount.Name = "lblTotalCount";
            this.lblTotalCount.Size = new System.Drawing.Size(82, 94);
            this.lblTotalCount.TabIndex = 0;
            this.lblTotalCount.Text = "0";
            // 
            // lblTotalAmount
            // 
            this.lblTotalAmount.AutoSize = true;
            this.lblTotalAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalAmount.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTotalAmount.Font = new System.Drawing.Font("微软雅黑", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTotalAmount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.lblTotalAmount.Location = new System.Drawing.Point(397, 0);
            this.lblTotalAmount.Margin = new System.Windows.Forms.Padding(0);
            this.lblTotalAmount.Name = "lblTotalAmount";
            this.lblTotalAmount.Size = new System.Drawing.Size(183, 94);
            this.lblTotalAmount.TabIndex = 0;
            this.lblTotalAmount.Text = "0.00";
            // 
            // statistical
            // 
            this.statistical.BackColor = System.Drawing.Color.Transparent;
            this.statistical.Controls.Add(this.flpCount);
            this.statistical.Controls.Add(this.flpAmount);
            this.statistical.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statistical.Location = new System.Drawing.Point(0, 770);
            this.statistical.Name = "statistical";
            this.statistical.Size = new System.Drawing.Size(1080, 110);
            this.statistical.TabIndex = 0;
            // 
            // flpCount
            // 
            this.flpCount.Controls.Add(this.lblTotalCount);
            this.flpCount.Controls.Add(this.label2);
            this.flpCount.Location = new System.Drawing.Point(70, 0);
            this.flpCount.Name = "flpCount";
            this.flpCount.Size = new System.Drawing.Size(360, 117);
            this.flpCount.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(82, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 117);
            this.label2.TabIndex = 0;
            this.label2.Text = "件";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flpAmount
            // 
            this.flpAmount.Controls.Add(this.lblTotalAmount);
            this.flpAmount.Controls.Add(this.label1);
            this.flpAmount.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpAmount.Location = new System.Drawing.Point(430, 0);
            this.flpAmount.Name = "flpAmount";
            this.flpAmount.Size = new System.Drawing.Size(580, 117);
            this.flpAmount.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(0)))));
            this.label1.Location = new System.Drawing.Point(348, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 117);
            this.label1.TabIndex = 0;
            this.label1.Text = "￥";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // container
            // 
            this.container.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.container.BackColor = System.Drawing.Color.Transparent;
            this.container.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.container.Location = new System.Drawing.Point(70, 180);
            this.container.Name = "container";
            this.container.Size = new System.Drawing.Size(940, 500);
            this.container.TabIndex = 0;
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.Color.Transparent;
            this.header.Controls.Add(this.btnEDI);
            this.header.Controls.Add(this.lblLogo);
            this.header.Controls.Add(this.btnCancelled);
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(1080, 180);
            this.header.TabIndex = 0;
            // 
            // btnEDI
            // 
            this.btnEDI.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEDI.Location = new System.Drawing.Point(1040, 0);
            this.btnEDI.Name = "btnEDI";
            this.btnEDI.Size = new System.Drawing.Size(40, 40);
            this.btnEDI.TabIndex = 0;
            this.btnEDI.DoubleClick += new System.EventHandler(this.MainLeftTOP_DoubleClick);
            // 
            // lblLogo
            // 
            this.lblLogo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblLogo.Image = global::UI.Properties.Resources.logo;
            this.lblLogo.Location = new System.Drawing.Point(0, 0);
            this.lblLogo.Name = "lblLogo";
            this.lblLogo.Size = new System.Drawing.Size(310, 180);
            this.lblLogo.TabIndex = 0;
            this.lblLogo.DoubleClick += new System.EventHandler(this.Logo_DoubleClick);
            // 
            // btnCancelled
            // 
            this.btnCancelled.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelled.Font = new System.Drawing.Font("微软雅黑", 16F);
            this.btnCancelled.ForeColor = System.Drawing.Color.White;
            this.btnCancelled.Image = global::UI.Properties.Resources.cancelled;
            this.btnCancelled.Location = new System.Drawing.Point(810, 74);
            this.btnCancelled.Name = "btnCancelled";
            this.btnCancelled.Size = new System.Drawing.Size(200, 80);
            this.btnCancelled.TabIndex = 0;
            this.btnCancelled.Text = "取消交易(120)";
            this.btnCancelled.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnInput
            // 
            this.btnInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInput.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnInput.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(45)))), ((int)(((byte)(144)))));
            this.btnInput.Image = global::UI.Properties.Resources.btn_input;
            this.btnInput.Location = new System.Drawing.Point(770, 10);
            this.btnInput.Name = "btnInput";
            this.btnInput.Size = new System.Drawing.Size(240, 72);
            this.btnInput.TabIndex = 1;
            this.btnInput.Text = "    手动输入条码";
            this.btnInput.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // codebox
            // 
            this.codebox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.codebox.Font = new System.Drawing.Font("微软雅黑", 1F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.codebox.ForeColor = System.Drawing.Color.White;
            this.codebox.Location = new System.Drawing.Point(0, 0);
            this.codebox.Name = "codebox";
            this.codebox.Size = new System.Drawing.Size(1, 2);
            this.codebox.TabIndex = 0;
            // 
            // function
            // 
            this.function.BackColor = System.Drawing.Color.Transparent;
            this.function.Controls.Add(this.btnPayment);
            this.function.Controls.Add(this.btnMember);
            this.function.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.function.Location = new System.Drawing.Point(0, 880);
            this.function.Name = "function";
            this.function.Size = new System.Drawing.Size(1080, 200);
            this.function.TabIndex = 0;
            // 
            // btnBag
            // 
            this.btnBag.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBag.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnBag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(45)))), ((int)(((byte)(144)))));
            this.btnBag.Image = global::UI.Properties.Resources.btn_bag;
            this.btnBag.Location = new System.Drawing.Point(70, 10);
            this.btnBag.Name = "btnBag";
            this.btnBag.Size = new System.Drawing.Size(240, 72);
            this.btnBag.TabIndex = 1;
            this.btnBag.Tag = "";
            this.btnBag.Text = "    添加购物袋";
            this.btnBag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // PageUp
            // 
            this.PageUp.BackColor = System.Drawing.Color.Transparent;
            this.PageUp.Image = global::UI.Properties.Resources.page_up;
            this.PageUp.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.PageUp.Location = new System.Drawing.Point(360, 10);
            this.PageUp.Name = "PageUp";
            this.PageUp.Padding = new System.Windows.Forms.Padding(0, 0, 50, 0);
            this.PageUp.Size = new System.Drawing.Size(180, 72);
            this.PageUp.TabIndex = 0;
            this.PageUp.Visible = false;
            // 
            // PageDown
            // 
            this.PageDown.BackColor = System.Drawing.Color.Transparent;
            this.PageDown.Image = global::UI.Properties.Resources.page_down;
            this.PageDown.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PageDown.Location = new System.Drawing.Point(540, 10);
            this.PageDown.Name = "PageDown";
            this.PageDown.Padding = new System.Windows.Forms.Padding(50, 0, 0, 0);
            this.PageDown.Size = new System.Drawing.Size(180, 72);
            this.PageDown.TabIndex = 0;
            this.PageDown.Visible = false;
            // 
            // page
            // 
            this.page.BackColor = System.Drawing.Color.Transparent;
            this.page.Controls.Add(this.btnInput);
            this.page.Controls.Add(this.btnBag);
            this.page.Controls.Add(this.PageUp);
            this.page.Controls.Add(this.PageDown);
            this.page.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.page.Location = new System.Drawing.Point(0, 680);
            this.page.Name = "page";
            this.page.Size = new System.Drawing.Size(1080, 90);
            this.page.TabIndex = 0;
            // 
            // CartContainer
            // 
            this.CartContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.CartContainer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.CartContainer.Controls.Add(this.page);
            this.CartContainer.Controls.Add(this.container);
            this.CartContainer.Controls.Add(this.header);
            this.CartContainer.Controls.Add(this.statistical);
            this.CartContainer.Controls.Add(this.function);
            this.CartContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CartContainer.Location = new System.Drawing.Point(0, 0);
            this.CartContainer.Name = "CartContainer";
            this.CartContainer.Size = new System.Drawing.Size(1080, 1080);
            this.CartContainer.TabIndex = 0;
            // 
            // AdvertContainer
            // 
            this.AdvertContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.AdvertContainer.BackgroundImage = global::UI.Properties.Resources.main;
            this.AdvertContainer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.AdvertContainer.Controls.Add(this.lblWelcome);
            this.AdvertContainer.Controls.Add(this.lblButtonback);
            this.AdvertContainer.Controls.Add(this.lblCompanylink);
            this.AdvertContainer.Controls.Add(this.wmplayerBack);
            this.AdvertContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AdvertContainer.Location = new System.Drawing.Point(0, 0);
            this.AdvertContainer.Name = "AdvertContainer";
            this.AdvertContainer.Size = new System.Drawing.Size(1080, 1080);
            this.AdvertContainer.TabIndex = 20;
            // 
            // lblWelcome
            // 
            this.lblWelcome.BackColor = System.Drawing.Color.Transparent;
            this.lblWelcome.BackgroundImage = global::UI.Properties.Resources.welcome;
            this.lblWelcome.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.lblWelcome.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblWelcome.Font = new System.Drawing.Font("微软雅黑", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblWelcome.ForeColor = System.Drawing.Color.Transparent;
            this.lblWelcome.Location = new System.Drawing.Point(0, 640);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(1080, 70);
            this.lblWelcome.TabIndex = 0;
            // 
            // lblButtonback
            // 
            this.lblButtonback.BackColor = System.Drawing.Color.Transparent;
            this.lblButtonback.Controls.Add(this.btnKsgwNoSmld);
            this.lblButtonback.Controls.Add(this.btnSmld);
            this.lblButtonback.Controls.Add(this.btnKsgw);
            this.lblButtonback.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblButtonback.Location = new System.Drawing.Point(0, 710);
            this.lblButtonback.Name = "lblButtonback";
            this.lblButtonback.Size = new System.Drawing.Size(1080, 190);
            this.lblButtonback.TabIndex = 0;
            // 
            // btnKsgwNoSmld
            // 
            this.btnKsgwNoSmld.BackColor = System.Drawing.Color.Transparent;
            this.btnKsgwNoSmld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKsgwNoSmld.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnKsgwNoSmld.ForeColor = System.Drawing.Color.White;
            this.btnKsgwNoSmld.Image = global::UI.Properties.Resources.button_d;
            this.btnKsgwNoSmld.Location = new System.Drawing.Point(140, 70);
            this.btnKsgwNoSmld.Margin = new System.Windows.Forms.Padding(0);
            this.btnKsgwNoSmld.Name = "btnKsgwNoSmld";
            this.btnKsgwNoSmld.Size = new System.Drawing.Size(800, 120);
            this.btnKsgwNoSmld.TabIndex = 0;
            this.btnKsgwNoSmld.Tag = "go";
            this.btnKsgwNoSmld.Text = "开始购物";
            this.btnKsgwNoSmld.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnKsgwNoSmld.Visible = false;
            this.btnKsgwNoSmld.Click += new System.EventHandler(this.GoShopping_Click);
            // 
            // btnSmld
            // 
            this.btnSmld.BackColor = System.Drawing.Color.Transparent;
            this.btnSmld.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSmld.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnSmld.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(101)))), ((int)(((byte)(23)))));
            this.btnSmld.Image = global::UI.Properties.Resources.btn_smld;
            this.btnSmld.Location = new System.Drawing.Point(560, 70);
            this.btnSmld.Margin = new System.Windows.Forms.Padding(0);
            this.btnSmld.Name = "btnSmld";
            this.btnSmld.Size = new System.Drawing.Size(380, 120);
            this.btnSmld.TabIndex = 0;
            this.btnSmld.Tag = "leave";
            this.btnSmld.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnKsgw
            // 
            this.btnKsgw.BackColor = System.Drawing.Color.Transparent;
            this.btnKsgw.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKsgw.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnKsgw.ForeColor = System.Drawing.Color.White;
            this.btnKsgw.Image = global::UI.Properties.Resources.btn_ksgw;
            this.btnKsgw.Location = new System.Drawing.Point(140, 70);
            this.btnKsgw.Margin = new System.Windows.Forms.Padding(0);
            this.btnKsgw.Name = "btnKsgw";
            this.btnKsgw.Size = new System.Drawing.Size(380, 120);
            this.btnKsgw.TabIndex = 0;
            this.btnKsgw.Tag = "go";
            this.btnKsgw.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCompanylink
            // 
            this.lblCompanylink.BackColor = System.Drawing.Color.Transparent;
            this.lblCompanylink.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCompanylink.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblCompanylink.Font = new System.Drawing.Font("微软雅黑", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCompanylink.ForeColor = System.Drawing.Color.White;
            this.lblCompanylink.Image = global::UI.Properties.Resources.company;
            this.lblCompanylink.Location = new System.Drawing.Point(0, 900);
            this.lblCompanylink.Name = "lblCompanylink";
            this.lblCompanylink.Size = new System.Drawing.Size(1080, 180);
            this.lblCompanylink.TabIndex = 0;
            this.lblCompanylink.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // wmplayerBack
            // 
            this.wmplayerBack.Controls.Add(this.wmplayer);
            this.wmplayerBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wmplayerBack.Location = new System.Drawing.Point(0, 0);
            this.wmplayerBack.Name = "wmplayerBack";
            this.wmplayerBack.Size = new System.Drawing.Size(1080, 1080);
            this.wmplayerBack.TabIndex = 1;
            this.wmplayerBack.Visible = false;
            // 
            // wmplayer
            // 
            this.wmplayer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wmplayer.Enabled = true;
            this.wmplayer.Location = new System.Drawing.Point(0, 0);
            this.wmplayer.Name = "wmplayer";
            this.wmplayer.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wmplayer.OcxState")));
            this.wmplayer.Size = new System.Drawing.Size(1080, 1080);
            this.wmplayer.TabIndex = 0;
            this.wmplayer.TabStop = false;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(37)))), ((int)(((byte)(48)))), ((int)(((byte)(112)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(1080, 1080);
            this.Controls.Add(this.CartContainer);
            this.Controls.Add(this.AdvertContainer);
            this.Controls.Add(this.codebox);
            this.KeyPreview = true;
            this.Name = "FrmMain";
            this.Tag = "30";
            this.Text = "超赢云自助收银";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.statistical.ResumeLayout(false);
            this.flpCount.ResumeLayout(false);
            this.flpCount.PerformLayout();
            this.flpAmount.ResumeLayout(false);
            this.flpAmount.PerformLayout();
            this.header.ResumeLayout(false);
            this.function.ResumeLayout(false);
            this.page.ResumeLayout(false);
            this.CartContainer.ResumeLayout(false);
            this.AdvertContainer.ResumeLayout(false);
            this.lblButtonback.ResumeLayout(false);
            this.wmplayerBack.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.wmplayer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label btnPayment;
        private System.Windows.Forms.Label btnMember;
        private System.Windows.Forms.Label lblTotalCount;
        private System.Windows.Forms.Label lblTotalAmount;
        private System.Windows.Forms.Panel header;
        private System.Windows.Forms.Label btnCancelled;
        private System.Windows.Forms.Label lblLogo;
        private System.Windows.Forms.FlowLayoutPanel container;
        private System.Windows.Forms.Panel function;
        private System.Windows.Forms.Panel statistical;
        private System.Windows.Forms.FlowLayoutPanel flpAmount;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flpCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label PageUp;
        private System.Windows.Forms.Label PageDown;
        private System.Windows.Forms.Panel page;
        private System.Windows.Forms.TextBox codebox;
        private System.Windows.Forms.Label btnEDI;
        private System.Windows.Forms.Panel CartContainer;
        private System.Windows.Forms.Label lblCompanylink;
        private System.Windows.Forms.Panel lblWelcome;
        private System.Windows.Forms.Panel lblButtonback;
        private System.Windows.Forms.Label btnKsgwNoSmld;
        private System.Windows.Forms.Label btnSmld;
        private System.Windows.Forms.Label btnKsgw;
        public System.Windows.Forms.Panel AdvertContainer;
        private AxWMPLib.AxWindowsMediaPlayer wmplayer;
        private System.Windows.Forms.Panel wmplayerBack;
        private System.Windows.Forms.Label btnInput;
        private System.Windows.Forms.Label btnBag;
    }
}
