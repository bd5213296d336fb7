/*
 * A borderless text box with a title label docked left, a background panel that carries the box
 * image, and a grey prompt label laid over the input that hides once text is entered. Clicking the
 * prompt hands focus to the inner box. TextChanged and KeyUp from the inner box are raised again
 * as TextBoxChanged and TextKeyUp, with this control as sender. ReadOnly swaps the panel's
 * background image, and Title sizes the label to fit its text.
 */
namespace UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using UI.Properties;

    public class TextBoxEx : UserControl
    {
        private IContainer components;
        private TextBox txtText;
        private Panel txtBack;
        private Label txtTips;
        private Label lblTitle;

        [Browsable(true)]
        public event TextChangedHandle TextBoxChanged;

        [Browsable(true)]
        public event KeyUpHandle TextKeyUp;

        public TextBoxEx()
        {
            this.InitializeComponent();
            // Puts the prompt above the text box in the panel's z-order, so it covers the input
            // while the box is empty.
            this.txtTips.BringToFront();
        }

        private void Ctl_BackColorChanged(object sender, EventArgs e)
        {
            this.txtBack.BackColor = this.txtText.BackColor;
        }

        private void Ctl_ForeColorChanged(object sender, EventArgs e)
        {
            this.txtBack.BackColor = this.txtText.BackColor;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void FocusEx()
        {
            this.txtText.Focus();
        }

        private void InitializeComponent()
        {
            this.txtTips = new Label();
            this.txtText = new TextBox();
            this.txtBack = new Panel();
            this.lblTitle = new Label();
            this.txtBack.SuspendLayout();
            base.SuspendLayout();
            this.txtTips.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtTips.BackColor = Color.Transparent;
            this.txtTips.Font = new Font("微软雅黑", 40f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtTips.ForeColor = Color.FromArgb(180, 180, 180);
            this.txtTips.Location = new Point(10, 6);
            this.txtTips.Name = "txtTips";
            this.txtTips.Size = new Size(780, 0x6c);
            this.txtTips.TabIndex = 0;
            this.txtTips.Text = "请输入";
            this.txtTips.TextAlign = ContentAlignment.MiddleLeft;
            this.txtTips.Click += new EventHandler(this.LblTips_Click);
            this.txtText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.txtText.BorderStyle = BorderStyle.None;
            this.txtText.Font = new Font("微软雅黑", 40f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.txtText.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.txtText.ImeMode = ImeMode.On;
            this.txtText.Location = new Point(8, 0x22);
            this.txtText.Name = "txtText";
            this.txtText.Size = new Size(780, 0x35);
            this.txtText.TabIndex = 0;
            this.txtText.BackColorChanged += new EventHandler(this.Ctl_BackColorChanged);
            this.txtText.ForeColorChanged += new EventHandler(this.Ctl_ForeColorChanged);
            this.txtText.TextChanged += new EventHandler(this.UserControl_TextChanged);
            this.txtText.KeyUp += new KeyEventHandler(this.UserControl_KeyUp);
            this.txtBack.BackColor = Color.White;
            this.txtBack.BackgroundImage = UI.Properties.Resources.textbox_on;
            this.txtBack.Controls.Add(this.txtTips);
            this.txtBack.Controls.Add(this.txtText);
            this.txtBack.Dock = DockStyle.Fill;
            this.txtBack.Location = new Point(0, 0);
            this.txtBack.Name = "txtBack";
            this.txtBack.Size = new Size(800, 0x78);
            this.txtBack.TabIndex = 0;
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Left;
            this.lblTitle.Font = new Font("微软雅黑", 14f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0, 0x78);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.BackColor = Color.White;
            base.Controls.Add(this.txtBack);
            base.Controls.Add(this.lblTitle);
            this.DoubleBuffered = true;
            base.Name = "TextBoxEx";
            base.Size = new Size(800, 120);
            this.txtBack.ResumeLayout(false);
            this.txtBack.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The prompt lies over the text box, so without this a click on the prompt would not reach
        /// the input.
        /// </summary>
        private void LblTips_Click(object sender, EventArgs e)
        {
            this.txtText.Focus();
        }

        public void SelectAll()
        {
            this.txtText.SelectAll();
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (this.TextKeyUp != null)
            {
                this.TextKeyUp(this, e);
            }
        }

        private void UserControl_TextChanged(object sender, EventArgs e)
        {
            // The prompt shows only while the text is empty. For example, typing one character
            // hides it and deleting that character shows it again. This also runs when text is set
            // through Value.
            this.txtTips.Visible = this.txtText.Text.Length < 1;
            if (this.TextBoxChanged != null)
            {
                this.TextBoxChanged(this, e);
            }
        }

        /// <summary>
        /// Reports the inner text box's focus rather than this container's, because keyboard focus
        /// lands on the child.
        /// </summary>
        public override bool Focused
        {
            get
            {
                return this.txtText.Focused;
            }
        }

        [Browsable(true)]
        public char PasswordChar
        {
            get
            {
                return this.txtText.PasswordChar;
            }
            set
            {
                this.txtText.PasswordChar = value;
            }
        }

        [Browsable(true)]
        public bool ReadOnly
        {
            get
            {
                return this.txtText.ReadOnly;
            }
            set
            {
                this.txtText.ReadOnly = value;
                // Copies the panel's colour into the text box. That assignment fires
                // Ctl_BackColorChanged, which copies the colour back to the panel.
                this.txtText.BackColor = this.txtBack.BackColor;
                this.txtBack.BackgroundImage = value ? UI.Properties.Resources.textbox : UI.Properties.Resources.textbox_on;
            }
        }

        [Browsable(true)]
        public string Title
        {
            get
            {
                return this.lblTitle.Text;
            }
            set
            {
                // A null or empty title collapses the label to zero width, so the text area fills
                // the control. Otherwise the label is measured in its own font, so the title fits
                // without clipping.
                if (string.IsNullOrEmpty(value))
                {
                    this.lblTitle.Width = 0;
                }
                else
                {
                    Size size = TextRenderer.MeasureText(value, this.lblTitle.Font);
                    this.lblTitle.Width = size.Width;
                }
                this.lblTitle.Text = value;
            }
        }

        [Browsable(true)]
        public int TitleWidth
        {
            get
            {
                return this.lblTitle.Width;
            }
            set
            {
                this.lblTitle.Width = value;
            }
        }

        [Browsable(true)]
        public string Value
        {
            get
            {
                return this.txtText.Text;
            }
            set
            {
                // A null value throws, because ToString is called on it.
                this.txtText.Text = value.ToString();
            }
        }

        [Browsable(true)]
        public string Prompt
        {
            get
            {
                return this.txtTips.Text;
            }
            set
            {
                this.txtTips.Text = value.ToString();
            }
        }

        public delegate void KeyUpHandle(object sender, KeyEventArgs e);

        public delegate void TextChangedHandle(object sender, EventArgs e);
    }
}
