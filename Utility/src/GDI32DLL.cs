using System.Runtime.InteropServices;

namespace Utility
{
    /// <summary>
    /// gdi32 declarations (MaskPanel's rounded corners)
    /// </summary>
    public static class GDI32DLL
    {
        [DllImport("gdi32.dll")]
        public static extern int CreateRoundRectRgn(int x1, int y1, int x2, int y2, int x3, int y3);

        [DllImport("gdi32.dll")]
        public static extern int DeleteObject(int hObject);
    }
}
