/*
 * Exit dialog in which the cashier enters a password, either on the on-screen numeric keypad or by
 * pressing Return, and Confirm_Click passes it to AuthenMgrBLL.Logout. An empty entry or a
 * rejected password shows a MessagePrompt and keeps the dialog open; a rejection also clears the
 * box. Success logs the event and ends the whole process with exit code 0, not just this form.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL;
using Model;

namespace UI
{
    /// <summary>
    /// 退出收银：输入当前收银员的密码，AuthenMgrBLL.Logout 验证通过后退出程序。
    /// </summary>
    public class FrmLogout : FrmBase
    {
        private readonly TextBoxEx txtPwd;

        public FrmLogout()
        {
            this.BackColor = Color.White;
            this.ClientSize = new Size(940, 1200);
            this._Radius = 80;
            this.KeyPreview = true;
            this.Text = "退出收银";

            Label lblTitle = new Label()
            {
                AutoSize = true,
                Location = new Point(70, 70),
                Text = "退出收银",
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(0x33, 0x33, 0x33),
            };
            Label btnExit = new Label()
            {
                Location = new Point(810, 60),
                Size = new Size(70, 70),
                Image = Properties.Resources.close,
            };
            btnExit.Click += (o, e) => this.Close();
            txtPwd = new TextBoxEx()
            {
                Location = new Point(70, 200),
                Size = new Size(800, 120),
                PasswordChar = '●',
                Prompt = "请输入收银员密码",
                Title = "",
                TitleWidth = 0,
                Value = "",
            };
            UCNumKeyboard keyboard = new UCNumKeyboard()
            {
                Location = new Point(70, 380),
                TabStop = false,
            };
            Label btnOK = new Label()
            {
                Location = new Point(70, 1004),
                Size = new Size(800, 120),
                Image = Properties.Resources.button,
                BackColor = Color.FromArgb(255, 102, 0),
                Text = "确认退出",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font(Utility.PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.White,
            };
            btnOK.Click += Confirm_Click;
            this.Controls.Add(lblTitle);
            this.Controls.Add(btnExit);
            this.Controls.Add(txtPwd);
            this.Controls.Add(keyboard);
            this.Controls.Add(btnOK);
            // Focus is requested only once the form is shown, when it can actually take focus.
            this.Shown += (o, e) => txtPwd.FocusEx();
        }

        private void Confirm_Click(object sender, EventArgs e)
        {
            // Trimmed first, so a password made only of spaces counts as empty and never reaches
            // Logout.
            string password = txtPwd.Value.Trim();
            if (string.IsNullOrEmpty(password))
            {
                using (MessagePrompt prompt = new MessagePrompt("请输入收银员密码", 5))
                {
                    prompt.ShowDialog(this);
                }
                return;
            }
            BaseResult result = new AuthenMgrBLL().Logout(password);
            if (!result.Success)
            {
                // The rejected entry is wiped before the prompt so the next attempt starts blank.
                txtPwd.Value = "";
                // Falls back to a fixed text when Logout returns no messages.
                using (MessagePrompt prompt = new MessagePrompt(result.Message.FirstOrDefault() ?? "退出验证失败", 5))
                {
                    prompt.ShowDialog(this);
                }
                return;
            }
            Log.Info("收银员退出收银");
            // Ends the process immediately with code 0 rather than closing only this dialog.
            Environment.Exit(0);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Return runs the same check as the button; base processing still follows, so the key
            // is not reported as handled here.
            if (keyData == Keys.Return)
            {
                Confirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
