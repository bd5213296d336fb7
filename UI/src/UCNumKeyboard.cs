using System;
using System.Drawing;
using System.Windows.Forms;

namespace UI
{
    /// <summary>
    /// 屏幕数字键盘：按键把数字输入到窗体上获得焦点的输入框，“删除”退一格，
    /// “清空”触发 Empty（没有订阅者时直接清空该输入框）。按键为标签，点击不抢焦点；
    /// 键盘本身也不取焦点，窗体打开时焦点落在输入框上。快速连按同一键时第二下为双击，同样输入。
    /// </summary>
    public class UCNumKeyboard : UserControl
    {
        /// <summary>
        /// 清空键
        /// </summary>
        public event EventHandler Empty;

        private const string KeyEmpty = "清空";
        private const string KeyBack = "删除";

        public UCNumKeyboard()
        {
            this.Size = new Size(800, 534);
            this.BackColor = Color.Transparent;
            this.SetStyle(ControlStyles.Selectable, false);
            string[] keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", KeyEmpty, "0", KeyBack };
            for (int i = 0; i < keys.Length; i++)
            {
                Label key = new Label()
                {
                    Text = keys[i],
                    TextAlign = ContentAlignment.MiddleCenter,
                    Font = new Font(Utility.PublicUtil.DefaultFontName, keys[i].Length > 1 ? 36F : 48F, FontStyle.Regular, GraphicsUnit.Pixel),
                    ForeColor = Color.FromArgb(0x33, 0x33, 0x33),
                    BackColor = Color.FromArgb(0xf4, 0xf6, 0xfb),
                };
                key.Click += Key_Click;
                key.DoubleClick += Key_Click;
                this.Controls.Add(key);
            }
            LayoutKeys();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            LayoutKeys();
        }

        /// <summary>
        /// 3 列 4 行排满控件，键之间留 10 像素
        /// </summary>
        private void LayoutKeys()
        {
            const int gap = 10;
            int w = (this.Width - gap * 2) / 3;
            int h = (this.Height - gap * 3) / 4;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                this.Controls[i].SetBounds(i % 3 * (w + gap), i / 3 * (h + gap), w, h);
            }
        }

        private void Key_Click(object sender, EventArgs e)
        {
            string key = ((Label)sender).Text;
            TextBoxBase box = FocusedBox();
            if (key == KeyEmpty)
            {
                if (Empty != null)
                {
                    Empty(this, e);
                }
                else if (box != null)
                {
                    box.Clear();
                }
                return;
            }
            if (box == null || box.ReadOnly)
            {
                return;
            }
            if (key == KeyBack)
            {
                if (box.SelectionLength == 0 && box.SelectionStart > 0)
                {
                    box.Select(box.SelectionStart - 1, 1);
                }
                box.SelectedText = string.Empty;
            }
            else
            {
                box.SelectedText = key;
            }
        }

        /// <summary>
        /// 窗体上当前获得焦点的输入框（沿 ActiveControl 逐层找到最里层）
        /// </summary>
        private TextBoxBase FocusedBox()
        {
            Control active = this.FindForm();
            while (active is ContainerControl container && container.ActiveControl != null)
            {
                active = container.ActiveControl;
            }
            return active as TextBoxBase;
        }
    }
}
