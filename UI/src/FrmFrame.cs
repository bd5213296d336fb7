/*
 * Borderless base form for the kiosk windows. Setting _Radius or resizing rebuilds a Region from
 * four corner arcs, clipping the window to a rounded rectangle. A non-null Background is stretched
 * over the client area before the base paint runs. The form also exposes the shared Setting.ini
 * reader and a helper that stacks a close row and a title at the top of a subclass. Because the
 * region is recomputed on every size change, subclasses may set ClientSize and _Radius in either
 * order.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Utility;

namespace UI
{
    /// <summary>
    /// 窗体框架：无边框窗体，_Radius 大于 0 时窗体为圆角，Background 为铺满窗体的背景图。
    /// </summary>
    public class FrmFrame : Form
    {
        /// <summary>
        /// 配置文件 Setting.ini
        /// </summary>
        public static readonly IniUtil ini = new IniUtil(PublicUtil.SettingIni);

        private int _radius;
        private Image _background;

        public FrmFrame()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            // Double buffering avoids flicker when the stretched background is redrawn on resize
            // or invalidation.
            this.DoubleBuffered = true;
        }

        /// <summary>
        /// 圆角直径（像素），0 为直角
        /// </summary>
        public int _Radius
        {
            get { return _radius; }
            set
            {
                _radius = value;
                SetRound();
            }
        }

        /// <summary>
        /// 背景图，拉伸到整个窗体
        /// </summary>
        public Image Background
        {
            get { return _background; }
            set
            {
                _background = value;
                Invalidate();
            }
        }

        /// <summary>
        /// 最大化的窗体铺满整个屏幕：没有窗口管理器（如 Xvfb 下）替它最大化时，由窗体自己占满屏幕。
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Normal;
                StartPosition = FormStartPosition.Manual;
                // Uses the screen that holds the form, so on several monitors it fills that
                // monitor rather than the primary one.
                Bounds = Screen.FromControl(this).Bounds;
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// 弹窗的顶部：右上角的关闭按钮，其下为标题；两者停靠在顶部，故在窗体的其余控件之后加入。
        /// </summary>
        protected void AddTitleBar(string title, int height, ContentAlignment align = ContentAlignment.MiddleCenter)
        {
            Label close = new Label()
            {
                Dock = DockStyle.Top,
                Height = 60,
                Image = Properties.Resources.exit_r,
                ImageAlign = ContentAlignment.MiddleRight,
            };
            close.Click += (o, e) => this.Close();
            Label lblTitle = new Label()
            {
                Dock = DockStyle.Top,
                Height = height,
                Text = title,
                TextAlign = align,
                Font = new Font(PublicUtil.DefaultFontName, 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                ForeColor = Color.FromArgb(0x33, 0x33, 0x33),
            };
            // Title is added before close: with top docking the control added later takes the
            // outermost strip, so the 60-pixel close row ends up above the title.
            this.Controls.Add(lblTitle);
            this.Controls.Add(close);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetRound();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_background != null)
            {
                // Drawn before base.OnPaint so Paint handlers of the form draw over the image.
                e.Graphics.DrawImage(_background, ClientRectangle);
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// 按当前大小裁出圆角外形
        /// </summary>
        private void SetRound()
        {
            // No radius, or a form with no size yet, clears the Region so the plain rectangle
            // shows.
            if (_radius <= 0 || Width <= 0 || Height <= 0)
            {
                Region = null;
                return;
            }
            // Diameter is clamped to the smaller side, e.g. _Radius 80 on an 800x500 form gives d
            // = 80, but on a 60-pixel-high form gives d = 60, so no arc exceeds the form.
            int d = Math.Min(_radius, Math.Min(Width, Height));
            using (GraphicsPath path = new GraphicsPath())
            {
                // Arcs run clockwise from the top-left (180°) through top-right, bottom-right and
                // bottom-left; the path joins each arc to the previous one with a straight line,
                // which forms the edges.
                path.AddArc(0, 0, d, d, 180, 90);
                path.AddArc(Width - d, 0, d, d, 270, 90);
                path.AddArc(Width - d, Height - d, d, d, 0, 90);
                path.AddArc(0, Height - d, d, d, 90, 90);
                path.CloseFigure();
                Region = new Region(path);
            }
        }
    }
}
