/*
 * Takes a server address typed by the user, trims it and rejects an empty value with a prompt.
 * Otherwise it stores the address in PublicUtil.SSOUrl and in the ini file, then closes. The
 * confirm label's click and the Enter key both go through BtnConfirm_Click, while the corner label
 * only closes the form.
 */
namespace UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Utility;

    /// <summary>
    /// Dialog for setting the server address, which is applied for this run and also saved to the
    /// ini file.
    /// </summary>
    public class FrmHost : FrmBase
    {
        private IContainer components;

        private Label btnConfirm;
        private Label label1;
        private TextBoxEx txtServiceAddress;

        public FrmHost()
        {
            this.InitializeComponent();
            base._Radius = 80;
        }

        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            string str = this.txtServiceAddress.Value.Trim();
            if (string.IsNullOrEmpty(str))
            {
                this.btnConfirm.Focus();
                using (MessagePrompt prompt = new MessagePrompt("服务器地址不可为空",5))
                {
                    prompt.ShowDialog(this);
                }
            }
            else
            {
                if (!str.Contains("http"))
                {
                    str = "http://" + str;
                }
                // The address is set in memory and persisted under section "Remember", key "Url"
                // before the form closes.
                PublicUtil.SSOUrl = str;
                ini.SetValue("Remember", "Url", str);
                base.Close();
            }
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // Enter runs the same confirmation with a null sender and null args, which the
                // handler never reads.
                this.BtnConfirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnConfirm = new Label();
            this.label1 = new Label();
            this.txtServiceAddress = new TextBoxEx();
            base.SuspendLayout();
            this.btnConfirm.BackColor = Color.Transparent;
            this.btnConfirm.Dock = DockStyle.Bottom;
            this.btnConfirm.Font = new Font("微软雅黑", 36f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnConfirm.ForeColor = Color.White;
            this.btnConfirm.Image =Properties.Resources.confirm;
            this.btnConfirm.Location = new Point(50, 310);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(740, 120);
            this.btnConfirm.TabIndex = 50;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.TextAlign = ContentAlignment.MiddleCenter;
            this.btnConfirm.Click += new EventHandler(this.BtnConfirm_Click);
            this.label1.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 36f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label1.ForeColor = Color.White;
            this.label1.Image = Properties.Resources.exit_r;
            this.label1.Location = new Point(770, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(50, 50);
            this.label1.TabIndex = 0x33;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.Click += (sender, e) => base.Close();
            this.txtServiceAddress.BackColor = Color.White;
            this.txtServiceAddress.Location = new Point(20, 140);
            this.txtServiceAddress.Name = "txtServiceAddress";
            this.txtServiceAddress.PasswordChar = '\0';
            this.txtServiceAddress.Prompt = "请输入服务器地址";
            this.txtServiceAddress.ReadOnly = false;
            this.txtServiceAddress.Size = new Size(800, 120);
            this.txtServiceAddress.TabIndex = 0x34;
            this.txtServiceAddress.Title = "";
            this.txtServiceAddress.TitleWidth = 0;
            this.txtServiceAddress.Value = "";
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = ImageLayout.Center;
            base.ClientSize = new Size(840, 480);
            base.Controls.Add(this.txtServiceAddress);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.btnConfirm);
            this.DoubleBuffered = true;
            base.Name = "FrmHost";
            base.Padding = new Padding(50);
            this.Text = "FrmHost";
            base.ResumeLayout(false);
        }
    }
}
