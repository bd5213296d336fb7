/*
 * Borderless black form at half opacity, sized to the primary screen's bounds and kept out of the
 * taskbar; it has no controls or logic of its own.
 */
using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// 遮罩窗体：铺满屏幕的半透明黑色层，盖在主界面与弹窗之间。
    /// </summary>
    public class FrmMask : Form
    {
        public FrmMask()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.BackColor = Color.Black;
            this.Opacity = 0.5D;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Bounds = Screen.PrimaryScreen.Bounds;
        }
    }
}
