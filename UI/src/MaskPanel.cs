/*
 * A translucent overlay that covers a parent control's client area and can show a centered wait
 * image with a message. The constructor adds it to the parent, stretches it over the parent and
 * brings it to the front. OnPaint then fills it with black at Alpha, or with BackColor when
 * IsTransparent is false. The Opaque style and the extended window style 0x20 let what lies
 * beneath show through the fill.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Utility;

namespace UI
{
    public class MaskPanel : Control
    {
        [Category("透明")]
        [Description("是否使用透明,默认为True")]
        public bool IsTransparent
        {
            get { return this._isTransparent; }
            set { this._isTransparent = value; }
        }

        [Category("透明")]
        [Description("设置透明度")]
        public int Alpha
        {
            get { return this._alpha; }
            set { this._alpha = value; }
        }

        private System.ComponentModel.Container components = new System.ComponentModel.Container();

        private bool _isTransparent = true;

        private int _alpha = 125;

        public MaskPanel(Control parent) : this(parent, 125, false)
        {
        }

        public MaskPanel(Control parent, int alpha, bool image, string msg = null)
        {
            // Opaque skips background erasing, so only the translucent fill in OnPaint is drawn
            // over whatever is already on screen.
            SetStyle(ControlStyles.Opaque, true);
            CreateControl();

            _alpha = alpha;

            parent.Controls.Add(this);
            Parent = parent;

            // This must come after Parent is assigned, because it reads Parent.ClientSize; the
            // four-side anchor keeps the overlay covering the parent when the parent is resized.
            this.Size = Parent.ClientSize;
            Left = 0;
            Top = 0;
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BringToFront();

            if(image)
            {
                Panel pnlContainer = new Panel()
                {
                    BackColor = Color.Transparent,
                    BackgroundImage = Properties.Resources.round_white,
                    Size = new Size(120, 120)
                };

                Label pnlWait = new Label()
                {
                    BackColor = Color.Transparent,
                    Image = Properties.Resources.init,
                    ImageAlign = ContentAlignment.TopCenter,
                    Text = msg,
                    Font = new Font("微软雅黑", 14, FontStyle.Regular, GraphicsUnit.Pixel),
                    TextAlign = ContentAlignment.BottomCenter,
                    Dock = DockStyle.Fill,
                    ForeColor = Color.FromArgb(221, 128, 0),
                    Padding = new Padding(0,20,0,20)
                };
                // The label's Font is created here, so it is released together with the label.
                pnlWait.Disposed += (o, e) => pnlWait.Font.Dispose();
                if(string.IsNullOrEmpty(msg))
                {
                    // With no message text, the image is centered vertically instead of sitting at
                    // the top above the text.
                    pnlWait.ImageAlign = ContentAlignment.MiddleCenter;
                }
                // This centers the 120x120 box; for example, a 400x300 overlay at (0,0) places it
                // at (140,90).
                pnlContainer.Location = new Point(this.Location.X + (this.Width - pnlContainer.Width) / 2, this.Location.Y + (this.Height - pnlContainer.Height) / 2);

                pnlContainer.Controls.Add(pnlWait);
                Controls.Add(pnlContainer);
            }
        }

        private void SetWindowRgn(Control ctl, int _radius)
        {
            // The region extends one pixel past the width and height so that the right and bottom
            // edges stay inside the rounded shape.
            int hrgn = GDI32DLL.CreateRoundRectRgn(0, 0, ctl.Width + 1, ctl.Height + 1, _radius, _radius);
            User32DLL.SetWindowRgn(ctl.Handle, hrgn, true);
            GDI32DLL.DeleteObject(hrgn);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // 0x20 is WS_EX_TRANSPARENT, which paints this window after the siblings beneath
                // it, so the blend covers their output.
                cp.ExStyle |= 0x20;
                return cp;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            Pen aPen;
            SolidBrush brush;
            if (_isTransparent)
            {
                // Color.FromArgb throws unless _alpha is between 0 and 255; the default of 125
                // gives a roughly half-opaque black.
                Color color = Color.FromArgb(_alpha, Color.Black);
                aPen = new Pen(color, 0);
                brush = new SolidBrush(color);
            }
            else
            {
                aPen = new Pen(BackColor, 0);
                brush = new SolidBrush(BackColor);
            }
            base.OnPaint(pe);
            pe.Graphics.DrawRectangle(aPen, 0, 0, Width, Height);
            pe.Graphics.FillRectangle(brush, 0, 0, Width, Height);
            // The pen and brush are created on every paint, so they are released here each time.
            aPen.Dispose();
            brush.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
