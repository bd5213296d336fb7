using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// 无边框窗体的标题栏：显示标题，底部一条分隔线；按住标题栏可拖动所在窗体。
    /// </summary>
    public class TitleEx : Label
    {
        private Point _down;

        public TitleEx()
        {
            this.Font = new Font(Utility.PublicUtil.DefaultFontName, 18F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.ForeColor = Color.FromArgb(0x33, 0x33, 0x33);
            this.Padding = new Padding(15, 0, 0, 0);
            this.ImageAlign = ContentAlignment.MiddleLeft;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.Gainsboro))
            {
                e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            _down = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Form form = this.FindForm();
            if (e.Button == MouseButtons.Left && form != null)
            {
                form.Location = new Point(form.Left + e.X - _down.X, form.Top + e.Y - _down.Y);
            }
        }
    }
}
