using System.Drawing;
using System.IO;

namespace Install.Properties
{
    /// <summary>
    /// 安装程序的资源：bin 是要安装的程序包 (the build zips the till's output into Install.exe);
    /// the images are blank placeholders drawn in code, in the sizes of the controls that show them.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// 程序包 bin.zip：bin\YPOSSelf.exe 与其文件、Data、pic、wav
        /// </summary>
        internal static byte[] bin
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("Install.Properties.Resources.bin"))
                {
                    if (stream == null)
                    {
                        throw new FileNotFoundException("安装程序未带程序包 (bin.zip)：请先生成 UI 再生成 Install");
                    }
                    var bytes = new MemoryStream();
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }

        internal static Bitmap close => Blank(50, 50, Color.FromArgb(57, 147, 238));

        internal static Bitmap close_on => Blank(50, 50, Color.FromArgb(232, 17, 35));

        internal static Bitmap button => Blank(162, 43, Color.FromArgb(236, 102, 23));

        internal static Bitmap button_on => Blank(162, 43, Color.FromArgb(224, 87, 6));

        internal static Bitmap textbox => Blank(400, 29, Color.Transparent);

        internal static Bitmap install => Blank(64, 64, Color.Transparent);

        private static Bitmap Blank(int width, int height, Color color)
        {
            var bitmap = new Bitmap(width, height);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
            }
            return bitmap;
        }
    }
}
