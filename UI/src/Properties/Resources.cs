using System.Drawing;

namespace UI.Properties
{
    /// <summary>
    /// 界面图片与图标。本仓库不带图片文件，每个名称在代码里画出一张同尺寸的占位图：
    /// 背景、边框与装饰为空白（透明），购物车的商品卡片为白底；按钮为纯色块；只有图片、没有文字的按钮在色块上写出其含义。
    /// 每次读取都是新的对象，与资源管理器的用法一致。门店自己的图片放在 pic\ 下时由调用方优先使用。
    /// </summary>
    internal static class Resources
    {
        private static readonly Color Orange = Color.FromArgb(255, 102, 0);
        private static readonly Color Grey = Color.FromArgb(0x99, 0x99, 0x99);

        /// <summary>
        /// 窗体图标：32×32 的空白图标。
        /// </summary>
        internal static Icon icon
        {
            get
            {
                using (var bmp = Blank(32, 32))
                {
                    return Icon.FromHandle(bmp.GetHicon());
                }
            }
        }

        internal static Bitmap background => Blank(1080, 1920);

        internal static Bitmap btn_bag => Fill(240, 72, Color.White);

        internal static Bitmap btn_input => Fill(240, 72, Color.White);

        internal static Bitmap btn_ksgw => Caption(380, 120, Orange, "开始购物", Color.White);

        internal static Bitmap btn_smld => Caption(380, 120, Color.White, "扫码离店", Orange);

        internal static Bitmap btnAdd => Caption(50, 50, Orange, "+", Color.White);

        internal static Bitmap btnDel => Caption(50, 50, Orange, "−", Color.White);

        internal static Bitmap button => Fill(800, 155, Orange);

        internal static Bitmap button_d => Fill(800, 120, Orange);

        internal static Bitmap cancel => Fill(260, 90, Grey);

        internal static Bitmap cancelled => Fill(200, 80, Orange);

        internal static Bitmap check_off => Fill(40, 40, Color.White);

        internal static Bitmap check_off_m => Caption(80, 40, Grey, "关", Color.White);

        internal static Bitmap check_on => Caption(40, 40, Orange, "√", Color.White);

        internal static Bitmap check_on_m => Caption(80, 40, Orange, "开", Color.White);

        internal static Bitmap close => Caption(70, 70, Color.Transparent, "×", Grey);

        internal static Bitmap company => Blank(1080, 180);

        internal static Bitmap confirm => Fill(740, 120, Orange);

        internal static Bitmap delete => Blank(103, 58);

        internal static Bitmap exit => Caption(89, 89, Color.Transparent, "退出", Color.White);

        internal static Bitmap exit_r => Caption(50, 50, Color.Transparent, "×", Grey);

        internal static Bitmap goods_item => Fill(940, 230, Color.White);

        internal static Bitmap image_default => Blank(80, 80);

        internal static Bitmap imgbarcode => Blank(345, 174);

        internal static Bitmap init => Blank(64, 64);

        internal static Bitmap line_horizontal => Blank(800, 2);

        internal static Bitmap line_vertical => Blank(2, 200);

        internal static Bitmap logo => Blank(202, 89);

        internal static Bitmap main => Blank(1080, 1920);

        internal static Bitmap member => Fill(380, 120, Color.White);

        internal static Bitmap member_head => Blank(150, 150);

        internal static Bitmap msgbox1 => Blank(600, 260);

        internal static Bitmap msgbox2 => Blank(800, 500);

        internal static Bitmap msgbox3 => Blank(760, 450);

        internal static Bitmap page_down => Caption(120, 60, Color.Transparent, "下一页", Color.White);

        internal static Bitmap page_up => Caption(120, 60, Color.Transparent, "上一页", Color.White);

        internal static Bitmap password => Blank(800, 120);

        internal static Bitmap pay_czk => Blank(380, 200);

        internal static Bitmap pay_fail => Blank(145, 145);

        internal static Bitmap pay_go => Caption(380, 120, Orange, "去支付", Color.White);

        internal static Bitmap pay_tuijian => Blank(380, 200);

        internal static Bitmap pay_wx_face => Blank(380, 200);

        internal static Bitmap pay_wx_scan => Blank(380, 200);

        internal static Bitmap pay_wx_tip => Blank(600, 400);

        internal static Bitmap pay_zfb_scan => Blank(380, 200);

        internal static Bitmap pay_zfb_tip => Blank(600, 400);

        internal static Bitmap paying => Blank(200, 200);

        internal static Bitmap round_white => Blank(120, 120);

        internal static Bitmap scan_guide => Blank(940, 500);

        internal static Bitmap setting => Caption(177, 115, Color.Transparent, "设置", Color.White);

        internal static Bitmap textbox => Blank(800, 120);

        internal static Bitmap textbox_on => Blank(800, 120);

        internal static Bitmap tip_tj => Caption(80, 50, Orange, "特价", Color.White);

        internal static Bitmap username => Blank(800, 120);

        internal static Bitmap warning => Blank(80, 80);

        internal static Bitmap welcome => Blank(1080, 70);

        /// <summary>
        /// 新建的 32 位 ARGB 位图全部像素透明。
        /// </summary>
        private static Bitmap Blank(int width, int height)
        {
            return new Bitmap(width, height);
        }

        private static Bitmap Fill(int width, int height, Color color)
        {
            var bmp = Blank(width, height);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(color);
            }
            return bmp;
        }

        private static Bitmap Caption(int width, int height, Color color, string text, Color textColor)
        {
            var bmp = Fill(width, height, color);
            using (var g = Graphics.FromImage(bmp))
            using (var font = new Font(Utility.PublicUtil.DefaultFontName, height * 0.4F, FontStyle.Regular, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(textColor))
            using (var format = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font, brush, new RectangleF(0, 0, width, height), format);
            }
            return bmp;
        }
    }
}
