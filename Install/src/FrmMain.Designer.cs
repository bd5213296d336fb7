using System.Windows.Forms;

namespace Install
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.btnInstall = new System.Windows.Forms.Label();
            this.lblSelect = new System.Windows.Forms.TextBox();
            this.lblBorder = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Panel();
            this.lblLevel = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblHead = new System.Windows.Forms.Panel();
            this.btnExit = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblTips = new System.Windows.Forms.Label();
            this.progressBar1 = new ProgressBar();
            this.lblHead.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnInstall
            // 
            this.btnInstall.BackColor = System.Drawing.Color.Transparent;
            this.btnInstall.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInstall.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnInstall.ForeColor = System.Drawing.Color.White;
            this.btnInstall.Image = global::Install.Properties.Resources.button;
            this.btnInstall.Location = new System.Drawing.Point(229, 200);
            this.btnInstall.Name = "btnInstall";
            this.btnInstall.Size = new System.Drawing.Size(162, 43);
            this.btnInstall.TabIndex = 26;
            this.btnInstall.Text = "开始安装";
            this.btnInstall.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInstall.Click += new System.EventHandler(this.Install_Click);
            this.btnInstall.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Install_MouseDown);
            this.btnInstall.MouseLeave += new System.EventHandler(this.Install_MouseLeave);
            this.btnInstall.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Install_MouseMove);
            // 
            // lblSelect
            // 
            this.lblSelect.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblSelect.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSelect.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblSelect.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblSelect.Location = new System.Drawing.Point(75, 356);
            this.lblSelect.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(385, 19);
            this.lblSelect.TabIndex = 1;
            // 
            // lblBorder
            // 
            this.lblBorder.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.lblBorder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblBorder.Image = global::Install.Properties.Resources.textbox;
            this.lblBorder.Location = new System.Drawing.Point(68, 351);
            this.lblBorder.Margin = new System.Windows.Forms.Padding(0);
            this.lblBorder.Name = "lblBorder";
            this.lblBorder.Size = new System.Drawing.Size(400, 29);
            this.lblBorder.TabIndex = 6;
            // 
            // lblLine
            // 
            this.lblLine.BackColor = System.Drawing.Color.FromArgb(201, 201, 201);
            this.lblLine.Location = new System.Drawing.Point(0, 331);
            this.lblLine.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(620, 1);
            this.lblLine.TabIndex = 21;
            // 
            // lblLevel
            // 
            this.lblLevel.BackColor = System.Drawing.Color.Transparent;
            this.lblLevel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblLevel.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLevel.ForeColor = System.Drawing.Color.FromArgb(73, 163, 254);
            this.lblLevel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLevel.Location = new System.Drawing.Point(509, 273);
            this.lblLevel.Name = "lblLevel";
            this.lblLevel.Size = new System.Drawing.Size(109, 54);
            this.lblLevel.TabIndex = 10;
            this.lblLevel.Text = "更改安装目录";
            this.lblLevel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.lblLevel.Click += new System.EventHandler(this.HighLevel_Click);
            // 
            // lblPath
            // 
            this.lblPath.BackColor = System.Drawing.Color.FromArgb(236, 102, 23);
            this.lblPath.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblPath.ForeColor = System.Drawing.Color.White;
            this.lblPath.Location = new System.Drawing.Point(472, 351);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(80, 29);
            this.lblPath.TabIndex = 3;
            this.lblPath.Tag = "";
            this.lblPath.Text = "浏览";
            this.lblPath.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPath.Click += new System.EventHandler(this.Path_Click);
            this.lblPath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Path_MouseDown);
            this.lblPath.MouseLeave += new System.EventHandler(this.Path_MouseLeave);
            this.lblPath.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Path_MouseMove);
            // 
            // lblHead
            // 
            this.lblHead.BackColor = System.Drawing.Color.FromArgb(73, 163, 254);
            this.lblHead.Controls.Add(this.btnExit);
            this.lblHead.Controls.Add(this.lblTitle);
            this.lblHead.Location = new System.Drawing.Point(0, 0);
            this.lblHead.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.lblHead.Name = "lblHead";
            this.lblHead.Size = new System.Drawing.Size(620, 136);
            this.lblHead.TabIndex = 0;
            // 
            // btnExit
            // 
            this.btnExit.Image = global::Install.Properties.Resources.close;
            this.btnExit.Location = new System.Drawing.Point(570, 0);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(50, 50);
            this.btnExit.TabIndex = 17;
            this.btnExit.Click += new System.EventHandler(this.Close_Click);
            this.btnExit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Exit_MouseDown);
            this.btnExit.MouseLeave += new System.EventHandler(this.Exit_MouseLeave);
            this.btnExit.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Exit_MouseMove);
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Image = global::Install.Properties.Resources.install;
            this.lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(34, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(391, 136);
            this.lblTitle.TabIndex = 11;
            this.lblTitle.Text = "      超赢云自助收银安装";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTips
            // 
            this.lblTips.AutoEllipsis = true;
            this.lblTips.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTips.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblTips.Location = new System.Drawing.Point(10, 242);
            this.lblTips.Name = "lblTips";
            this.lblTips.Size = new System.Drawing.Size(600, 22);
            this.lblTips.TabIndex = 28;
            this.lblTips.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.progressBar1.ForeColor = System.Drawing.Color.LimeGreen;
            this.progressBar1.Location = new System.Drawing.Point(10, 186);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(600, 38);
            this.progressBar1.TabIndex = 27;
            this.progressBar1.Visible = false;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(620, 330);
            this.Controls.Add(this.btnInstall);
            this.Controls.Add(this.lblTips);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.lblBorder);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.lblLevel);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblHead);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "超赢云自助收银安装";
            this.lblHead.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox lblSelect;
        private System.Windows.Forms.Label lblBorder;
        private System.Windows.Forms.Panel lblHead;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label btnExit;
        private System.Windows.Forms.Label btnInstall;
        private System.Windows.Forms.Panel lblLine;
        private ProgressBar progressBar1;
        private System.Windows.Forms.Label lblTips;
    }
}
