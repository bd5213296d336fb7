using System.Drawing;

namespace UI.Properties
{
    /// <summary>
    /// 界面图片与图标。本仓库不带图片文件：每个名称给出一张同尺寸的空白（透明）占位图，
    /// 每次读取都是新的对象，与资源管理器的用法一致。门店自己的图片放在 pic\ 下时由调用方优先使用。
    /// </summary>
    internal static class Resources
    {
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

        internal static Bitmap btn_bag => Blank(240, 72);

        internal static Bitmap btn_input => Blank(240, 72);

        internal static Bitmap btn_ksgw => Blank(380, 120);

        internal static Bitmap btn_smld => Blank(380, 120);

        internal static Bitmap btnAdd => Blank(50, 50);

        internal static Bitmap btnDel => Blank(50, 50);

        internal static Bitmap button => Blank(800, 120);

        internal static Bitmap button_d => Blank(800, 120);

        internal static Bitmap cancel => Blank(260, 90);

        internal static Bitmap cancelled => Blank(200, 80);

        internal static Bitmap check_off => Blank(40, 40);

        internal static Bitmap check_off_m => Blank(80, 40);

        internal static Bitmap check_on => Blank(40, 40);

        internal static Bitmap check_on_m => Blank(80, 40);

        internal static Bitmap close => Blank(70, 70);

        internal static Bitmap company => Blank(1080, 180);

        internal static Bitmap confirm => Blank(260, 90);

        internal static Bitmap delete => Blank(50, 50);

        internal static Bitmap exit => Blank(89, 89);

        internal static Bitmap exit_r => Blank(50, 50);

        internal static Bitmap goods_item => Blank(940, 100);

        internal static Bitmap image_default => Blank(80, 80);

        internal static Bitmap imgbarcode => Blank(345, 174);

        internal static Bitmap init => Blank(64, 64);

        internal static Bitmap line_horizontal => Blank(800, 2);

        internal static Bitmap line_vertical => Blank(2, 200);

        internal static Bitmap logo => Blank(202, 89);

        internal static Bitmap main => Blank(1080, 1920);

        internal static Bitmap member => Blank(380, 120);

        internal static Bitmap member_head => Blank(150, 150);

        internal static Bitmap msgbox1 => Blank(600, 260);

        internal static Bitmap msgbox2 => Blank(800, 500);

        internal static Bitmap msgbox3 => Blank(760, 450);

        internal static Bitmap page_down => Blank(60, 60);

        internal static Bitmap page_up => Blank(60, 60);

        internal static Bitmap password => Blank(800, 120);

        internal static Bitmap pay_czk => Blank(380, 200);

        internal static Bitmap pay_fail => Blank(145, 145);

        internal static Bitmap pay_go => Blank(380, 120);

        internal static Bitmap pay_tuijian => Blank(380, 200);

        internal static Bitmap pay_wx_face => Blank(380, 200);

        internal static Bitmap pay_wx_scan => Blank(380, 200);

        internal static Bitmap pay_wx_tip => Blank(600, 400);

        internal static Bitmap pay_zfb_scan => Blank(380, 200);

        internal static Bitmap pay_zfb_tip => Blank(600, 400);

        internal static Bitmap paying => Blank(200, 200);

        internal static Bitmap round_white => Blank(120, 120);

        internal static Bitmap scan_guide => Blank(940, 500);

        internal static Bitmap setting => Blank(177, 115);

        internal static Bitmap textbox => Blank(800, 120);

        internal static Bitmap textbox_on => Blank(800, 120);

        internal static Bitmap tip_tj => Blank(40, 40);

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
    }
}
