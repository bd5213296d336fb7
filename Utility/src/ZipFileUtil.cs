using System.IO;
using System.IO.Compression;

namespace Utility
{
    /// <summary>
    /// 压缩
    /// </summary>
    public static class ZipFileUtil
    {
        /// <summary>
        /// 压缩目录 folder into the zip file zipFileName (replaced when it exists).
        /// </summary>
        public static void ExeComp(string folder, string zipFileName)
        {
            if (File.Exists(zipFileName))
            {
                File.Delete(zipFileName);
            }
            ZipFile.CreateFromDirectory(folder, zipFileName);
        }
    }
}
