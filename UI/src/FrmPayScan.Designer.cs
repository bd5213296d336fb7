namespace UI
{
    partial class FrmPayScan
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
            this.lblAmount = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.Prompt = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Panel();
            this.codebox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblAmount
            // 
            this.lblAmount.BackColor = System.Drawing.Color.Transparent;
            this.lblAmount.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblAmount.Font = new System.Drawing.Font("微软雅黑", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblAmount.ForeColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.lblAmount.Location = new System.Drawing.Point(50, 210);
            this.lblAmount.Name = "lblAmount";
            this.lblAmount.Size = new System.Drawing.Size(840, 141);
            this.lblAmount.TabIndex = 3;
            this.lblAmount.Text = "¥ 0.00";
            this.lblAmount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCount
            // 
            this.lblCount.BackColor = System.Drawing.Color.Transparent;
            this.lblCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCount.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblCount.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblCount.Location = new System.Drawing.Point(50, 130);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(840, 80);
            this.lblCount.TabIndex = 2;
            this.lblCount.Text = "(共0件)";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblTitle.Image = global::UI.Properties.Resources.close;
            this.lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblTitle.Location = new System.Drawing.Point(50, 50);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(840, 80);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new System.EventHandler(this.Close_Click);
            // 
            // Prompt
            // 
            this.Prompt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Prompt.Image = global::UI.Properties.Resources.pay_wx_tip;
            this.Prompt.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.Prompt.Location = new System.Drawing.Point(50, 369);
            this.Prompt.Name = "Prompt";
            this.Prompt.Size = new System.Drawing.Size(840, 681);
            this.Prompt.TabIndex = 5;
            // 
            // lblLine
            // 
            this.lblLine.BackColor = System.Drawing.Color.Transparent;
            this.lblLine.BackgroundImage = global::UI.Properties.Resources.line_horizontal;
            this.lblLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLine.Location = new System.Drawing.Point(50, 351);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(840, 18);
            this.lblLine.TabIndex = 4;
            // 
            // codebox
            // 
            this.codebox.Location = new System.Drawing.Point(0, 0);
            this.codebox.Name = "codebox";
            this.codebox.Size = new System.Drawing.Size(0, 26);
            this.codebox.TabIndex = 0;
            // 
            // FrmPayScan
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(940, 1100);
            this.Controls.Add(this.codebox);
            this.Controls.Add(this.Prompt);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.lblAmount);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblTitle);
            this.Name = "FrmPayScan";
            this.Padding = new System.Windows.Forms.Padding(50);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "20";
            this.Text = "扫码支付页";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblAmount;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label Prompt;
        private System.Windows.Forms.Panel lblLine;
        private System.Windows.Forms.TextBox codebox;
    }
}
