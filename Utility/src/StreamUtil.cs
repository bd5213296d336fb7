using System.Drawing;
using System.IO;

namespace Utility
{
    /// <summary>
    /// 文件读取
    /// </summary>
    public static class StreamUtil
    {
        /// <summary>
        /// 文件内容
        /// </summary>
        public static byte[] WriteFileToByte(string fileName)
        {
            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// 图片 read into memory (the file stays free); null when it cannot be read as an image.
        /// </summary>
        public static Image ReadImageFile(string path)
        {
            try
            {
                return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            }
            catch
            {
                return null;
            }
        }
    }
}
