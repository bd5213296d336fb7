/*
 * Stand-in for the Windows API (user32, gdi32, dwmapi, kernel32) that the installer and the till
 * declare with DllImport. Linux has no such DLLs: Mono's <dllmap> in each program's .config sends
 * those names to this library (libwinapi.so), and each function is a plain stand-in: no desktop
 * composition, window regions and GDI objects as plain handles, and success for every call.
 * Build: make -C stubs/native (stubs/native/native.targets does it and copies the .so beside the exe).
 */
#include <stdint.h>

typedef int BOOL;
typedef void *HANDLE;

/* user32: the foreground window is the one last brought forward (none at start). */
static HANDLE foreground_window = 0;

BOOL ShowWindowAsync(HANDLE hWnd, int nCmdShow)
{
    return 1;
}

BOOL SetForegroundWindow(HANDLE hWnd)
{
    foreground_window = hWnd;
    return 1;
}

HANDLE GetForegroundWindow(void)
{
    return foreground_window;
}

BOOL ReleaseCapture(void)
{
    return 1;
}

/* The message is taken as handled: 0, the answer of WM_SYSCOMMAND. */
intptr_t SendMessage(HANDLE hWnd, int msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

BOOL SetWindowRgn(HANDLE hWnd, HANDLE hRgn, BOOL bRedraw)
{
    return 1;
}

/* gdi32: each region gets its own non-zero handle. */
static intptr_t last_region = 0;

HANDLE CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse)
{
    return (HANDLE)++last_region;
}

BOOL DeleteObject(HANDLE hObject)
{
    return 1;
}

/* kernel32 */
BOOL SetProcessWorkingSetSize(HANDLE process, intptr_t minimumWorkingSetSize, intptr_t maximumWorkingSetSize)
{
    return 1;
}

/* dwmapi: composition is off; the other calls answer S_OK. */
int DwmIsCompositionEnabled(BOOL *pfEnabled)
{
    *pfEnabled = 0;
    return 0;
}

int DwmSetWindowAttribute(HANDLE hWnd, int attr, const void *attrValue, int attrSize)
{
    return 0;
}

int DwmExtendFrameIntoClientArea(HANDLE hWnd, const void *margins)
{
    return 0;
}
