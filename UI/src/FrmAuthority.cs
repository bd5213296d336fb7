/*
 * A modal dialog asks for an authority code typed through an on-screen number pad. It checks the
 * code with AuthenMgrBLL, together with the caller-set bm value. It closes with DialogResult.OK
 * only when the check succeeds; otherwise it shows a prompt and stays open. Pressing Enter runs
 * the same check as the confirm button.
 */
namespace UI
{
    using BLL;
    using Model;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FrmAuthority : FrmBase
    {
        private IContainer components;
        private Label btnExit;
        private Label btnOK;
        private UCNumKeyboard ucNumKeyboard1;
        public Label lblTitle;
        private AuthenMgrBLL authenMgrBLL = new AuthenMgrBLL();
        /// <summary>
        /// Sent to GetUserByXQM with the entered code; stays empty unless the caller sets it before
        /// showing the form.
        /// </summary>
        public string bm = "";
        private TextBoxEx txtTextBox;

        public FrmAuthority()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so the 1200-pixel height replaces the designer size.
            base.Height = 0x4b0;
            base._Radius = 80;
        }

        private void Close_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void Comfirm_Click(object sender, EventArgs e)
        {
            string authenCode = this.txtTextBox.Value.Trim();
            BaseResult result = this.authenMgrBLL.GetUserByXQM(authenCode, this.bm);
            if (!result.Success)
            {
                // Shows only the first error message; DialogResult is left unset, so the dialog
                // remains open for another try.
                using (MessagePrompt prompt = new MessagePrompt(result.Message.FirstOrDefault<string>(),5))
                {
                    prompt.ShowDialog(this);
                    return;
                }
            }
            base.DialogResult = DialogResult.OK;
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
            this.lblTitle = new Label();
            this.btnExit = new Label();
            this.btnOK = new Label();
            this.ucNumKeyboard1 = new UCNumKeyboard();
            this.txtTextBox = new TextBoxEx();
            base.SuspendLayout();
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Font = new Font("微软雅黑", 48f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.lblTitle.Location = new Point(70, 70);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0x13b, 0x3e);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "更高权限验证";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.btnExit.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.btnExit.BackColor = Color.Transparent;
            this.btnExit.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnExit.ForeColor = Color.Transparent;
            this.btnExit.Image = Properties.Resources.close;
            this.btnExit.Location = new Point(810, 60);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(70, 70);
            this.btnExit.TabIndex = 3;
            this.btnExit.TextAlign = ContentAlignment.MiddleCenter;
            this.btnExit.Click += new EventHandler(this.Close_Click);
            this.btnOK.BackColor = Color.Transparent;
            this.btnOK.Font = new Font("微软雅黑", 48f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnOK.ForeColor = Color.White;
            this.btnOK.Image =Properties.Resources.button;
            this.btnOK.Location = new Point(70, 0x3ec);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(800, 120);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确认";
            this.btnOK.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOK.Click += new EventHandler(this.Comfirm_Click);
            this.ucNumKeyboard1.BackColor = Color.Transparent;
            this.ucNumKeyboard1.Location = new Point(70, 380);
            this.ucNumKeyboard1.Name = "ucNumKeyboard1";
            this.ucNumKeyboard1.Size = new Size(800, 0x216);
            this.ucNumKeyboard1.TabIndex = 1;
            this.txtTextBox.BackColor = Color.White;
            this.txtTextBox.Location = new Point(70, 200);
            this.txtTextBox.Name = "txtTextBox";
            this.txtTextBox.PasswordChar = '●';
            this.txtTextBox.Prompt = "请输入权限码";
            this.txtTextBox.ReadOnly = false;
            this.txtTextBox.Size = new Size(800, 120);
            this.txtTextBox.TabIndex = 4;
            this.txtTextBox.Title = "";
            this.txtTextBox.TitleWidth = 0;
            this.txtTextBox.Value = "";
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            base.ClientSize = new Size(940, 0x44c);
            base.Controls.Add(this.txtTextBox);
            base.Controls.Add(this.ucNumKeyboard1);
            base.Controls.Add(this.btnExit);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.lblTitle);
            base.KeyPreview = true;
            base.Name = "FrmAuthority";
            base.Tag = "10";
            this.Text = "功能权限验证";
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // The check runs, and then the key still goes on to base processing.
                this.Comfirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
