/*
 * A labelled on/off toggle: a title label docked left sits beside a flat, button-style check box
 * whose image switches between the check_on_m and check_off_m resources to show its state. A user
 * click toggles the inner check box. CheckBox1_Click then pushes that state back through Value so
 * the image follows, and raises CheckedChanged. Setting Value from code updates the image and the
 * state but raises no event.
 */
namespace UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using UI.Properties;

    public class CheckBoxEx : UserControl
    {
        private IContainer components = null;
        private CheckBox checkBox1;
        private Label lblTitle;

        public event CheckedChangedHandle CheckedChanged;

        public CheckBoxEx()
        {
            this.InitializeComponent();
            this.lblTitle.Font = new Font("微软雅黑", 30f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
        }

        /// <summary>
        /// By the time this runs, the click has already toggled checkBox1.Checked, so reassigning
        /// Value only refreshes the image. The event is raised only here, so only user clicks
        /// produce it.
        /// </summary>
        private void CheckBox1_Click(object sender, EventArgs e)
        {
            this.Value = this.checkBox1.Checked;
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, e);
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
            this.checkBox1 = new CheckBox();
            this.lblTitle = new Label();
            base.SuspendLayout();
            this.checkBox1.Appearance = Appearance.Button;
            this.checkBox1.AutoSize = true;
            this.checkBox1.Dock = DockStyle.Fill;
            this.checkBox1.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0, 0);
            this.checkBox1.FlatAppearance.BorderSize = 0;
            this.checkBox1.FlatAppearance.CheckedBackColor = Color.Transparent;
            this.checkBox1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.checkBox1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.checkBox1.FlatStyle = FlatStyle.Flat;
            this.checkBox1.Font = new Font("微软雅黑", 30f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.checkBox1.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.checkBox1.Image = UI.Properties.Resources.check_off_m;
            this.checkBox1.ImageAlign = ContentAlignment.MiddleLeft;
            this.checkBox1.Location = new Point(0xe9, 0);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(247, 0x55);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.TextImageRelation = TextImageRelation.TextBeforeImage;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Click += new EventHandler(this.CheckBox1_Click);
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Dock = DockStyle.Left;
            this.lblTitle.Font = new Font("微软雅黑", 30f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lblTitle.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.lblTitle.Location = new Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(0xe9, 0x55);
            this.lblTitle.TabIndex = 2;
            this.lblTitle.TextAlign = ContentAlignment.MiddleRight;
            base.Controls.Add(this.checkBox1);
            base.Controls.Add(this.lblTitle);
            base.Font = new Font("微软雅黑", 30f, FontStyle.Regular, GraphicsUnit.Pixel);
            base.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            base.Name = "CheckBoxEx";
            base.Size = new Size(480, 0x55);
            base.ResumeLayout(false);
            base.PerformLayout();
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
                // A null value throws a NullReferenceException, because ToString is called on it.
                this.lblTitle.Text = value.ToString();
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

        /// <summary>
        /// The check box is flat with transparent checked, hover and pressed backgrounds, so the
        /// image chosen here is its only visible sign of state.
        /// </summary>
        public bool Value
        {
            get
            {
                return this.checkBox1.Checked;
            }
            set
            {
                this.checkBox1.Image = value ? UI.Properties.Resources.check_on_m : UI.Properties.Resources.check_off_m;
                this.checkBox1.Checked = value;
            }
        }

        public delegate void CheckedChangedHandle(object sender, EventArgs e);
    }
}
