/*
 * Lets the user type a barcode, with a UCNumKeyboard placed below the text box, and passes it to
 * CodeSpBLL.Execute. When a lookup succeeds and returns a Model.Line, the barcode is stamped on
 * that line, TransfEvent is raised and the form closes. Empty input and failed lookups keep the
 * dialog open behind a MessagePrompt, so the user can retry. The confirm label and the Enter key
 * share Comfirm_Click, and the close label only closes the form.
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

    /// <summary>
    /// Dialog that takes a hand-typed barcode, looks it up and hands the matched line to whoever
    /// subscribed to TransfEvent.
    /// </summary>
    public class FrmInput : FrmBase
    {
        private IContainer components;
        private Label btnExit;
        private Label comfirm;
        public Label lblTitle;
        /// <summary>
        /// This event is the only way a matched line leaves this form, which keeps no reference to
        /// the line once Comfirm_Click returns.
        /// </summary>
        public event TransfDelegate TransfEvent;
        private TextBoxEx txtTextBox;
        private UCNumKeyboard ucNumKeyboard1;

        public FrmInput()
        {
            this.InitializeComponent();
            // Height is set after InitializeComponent, so this outer height of 1200 (0x4b0)
            // replaces the size that follows from the 940 by 1100 (0x44c) ClientSize set there.
            base.Height = 0x4b0;
            base._Radius = 80;
        }

        private void Close_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// An empty entry only shows a prompt; a failed lookup shows the first returned message, or
        /// a generic one if there is none.
        /// </summary>
        private void Comfirm_Click(object sender, EventArgs e)
        {
            string barcode = this.txtTextBox.Value;
            if (string.IsNullOrEmpty(barcode))
            {
                using (MessagePrompt prompt = new MessagePrompt("请输入商品包装上的条形码", 5))
                {
                    prompt.ShowDialog(this);
                    return;
                }
            }
            // A new CodeSpBLL is created for every confirmation, and the lookup runs synchronously
            // on the UI thread, so the dialog waits until it returns.
            BaseResult result = new CodeSpBLL().Execute(barcode);
            if (result.Success)
            {
                // A successful result whose Data is not a Model.Line leaves the dialog open with
                // no message.
                if (result.Data is Model.Line)
                {
                    Model.Line line = result.Data as Model.Line;
                    // The typed barcode is written onto the line before it is passed on, so the
                    // receiver sees what was entered.
                    line.barcode = barcode;
                    // TransfEvent is invoked without a null check, so a subscriber must be
                    // attached before the form is shown.
                    this.TransfEvent(line);
                    base.Close();
                }
            }
            else
            {
                // Message is read as a sequence of strings. FirstOrDefault gives null when it is
                // empty, and that case falls through to the generic text below.
                string message = result.Message.FirstOrDefault<string>();
                if (string.IsNullOrEmpty(message))
                {
                    message = "未识别的条码";
                }
                using (MessagePrompt prompt2 = new MessagePrompt(message, 5))
                {
                    prompt2.ShowDialog(this);
                    prompt2.Dispose();
                    return;
                }
            }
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
            this.comfirm = new Label();
            this.ucNumKeyboard1 = new UCNumKeyboard();
            this.txtTextBox = new TextBoxEx();
            base.SuspendLayout();
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Font = new Font("微软雅黑", 48f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.lblTitle.Image = Properties.Resources.imgbarcode;
            this.lblTitle.Location = new Point(0x2c, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0x159, 0xae);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.btnExit.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.btnExit.BackColor = Color.Transparent;
            this.btnExit.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnExit.ForeColor = Color.Transparent;
            this.btnExit.Image = Properties.Resources.close;
            this.btnExit.Location = new Point(810, 60);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(70, 70);
            this.btnExit.TabIndex = 1;
            this.btnExit.TextAlign = ContentAlignment.MiddleCenter;
            this.btnExit.Click += new EventHandler(this.Close_Click);
            this.comfirm.BackColor = Color.Transparent;
            this.comfirm.Font = new Font("微软雅黑", 48f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.comfirm.ForeColor = Color.White;
            this.comfirm.Image = Properties.Resources.button_d;
            this.comfirm.Location = new Point(70, 0x3ec);
            this.comfirm.Name = "comfirm";
            this.comfirm.Size = new Size(800, 120);
            this.comfirm.TabIndex = 3;
            this.comfirm.Text = "确认";
            this.comfirm.TextAlign = ContentAlignment.MiddleCenter;
            this.comfirm.Click += new EventHandler(this.Comfirm_Click);
            this.ucNumKeyboard1.BackColor = Color.Transparent;
            this.ucNumKeyboard1.Location = new Point(70, 380);
            this.ucNumKeyboard1.Name = "ucNumKeyboard1";
            this.ucNumKeyboard1.Size = new Size(800, 0x216);
            this.ucNumKeyboard1.TabIndex = 2;
            this.ucNumKeyboard1.TabStop = false;
            this.txtTextBox.BackColor = Color.White;
            this.txtTextBox.Location = new Point(70, 200);
            this.txtTextBox.Name = "txtTextBox";
            this.txtTextBox.PasswordChar = '\0';
            this.txtTextBox.Prompt = "请输入商品包装上的条形码";
            this.txtTextBox.ReadOnly = false;
            this.txtTextBox.Size = new Size(800, 120);
            this.txtTextBox.TabIndex = 0;
            this.txtTextBox.Title = "";
            this.txtTextBox.TitleWidth = 0;
            this.txtTextBox.Value = "";
            base.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            base.ClientSize = new Size(940, 0x44c);
            base.Controls.Add(this.txtTextBox);
            base.Controls.Add(this.ucNumKeyboard1);
            base.Controls.Add(this.btnExit);
            base.Controls.Add(this.comfirm);
            base.Controls.Add(this.lblTitle);
            base.KeyPreview = true;
            base.Name = "FrmInput";
            this.Text = "输入条码";
            base.ResumeLayout(false);
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // Enter confirms as if the button were clicked, then the key still goes on to the base
            // handling.
            if (keyData == Keys.Return)
            {
                this.Comfirm_Click(null, null);
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// This is the signature of TransfEvent: it takes one Model.Line and returns nothing, so a
        /// subscriber cannot report back to this form.
        /// </summary>
        public delegate void TransfDelegate(Model.Line line);
    }
}
