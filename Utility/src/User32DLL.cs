using System;
using System.Runtime.InteropServices;

namespace Utility
{
    /// <summary>
    /// user32 declarations (MaskPanel's rounded corners)
    /// </summary>
    public static class User32DLL
    {
        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, int hRgn, bool bRedraw);
    }
}
