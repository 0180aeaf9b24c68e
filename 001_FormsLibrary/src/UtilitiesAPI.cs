/*
 * Static wrappers over window and icon calls. They enumerate desktop windows through the
 * SDMCallBack delegate, switch to or close a window by handle, and test for a taskbar window. They
 * also read a window's module file name or text into a StringBuilder of a given size, remove a
 * form's close button, and get the small or large icon for a file.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace FormsLibrary
{
    /// <summary>
    /// Callback for window enumeration: it receives a window handle as an int and the lParam given
    /// to EnumDesktopWindows, and answers with a bool.
    /// </summary>
    public delegate bool SDMCallBack(int hwnd, int lParam);

    /// <summary>
    /// Window and icon calls of the host system.
    /// </summary>
    public static class UtilitiesAPI
    {
        public static bool EnumDesktopWindows(IntPtr hDesktop, SDMCallBack callback, int lParam) { throw new NotImplementedException(); }
        public static void SwitchToThisWindow(IntPtr hWnd, bool altTab) { throw new NotImplementedException(); }
        public static void CloseWindowByHandle(IntPtr hWnd) { throw new NotImplementedException(); }
        public static bool IsTaskbarWindow(int hwnd) { throw new NotImplementedException(); }
        public static int GetWindowModuleFileName(int hwnd, StringBuilder sb, int max) { throw new NotImplementedException(); }
        public static int GetWindowText(int hwnd, StringBuilder sb, int max) { throw new NotImplementedException(); }
        public static void RemoveCloseButton(Form form) { throw new NotImplementedException(); }
        public static Icon GetIconByFile(string fileFullName) { throw new NotImplementedException(); }
        public static Icon GetLargeIconByFile(string fileFullName) { throw new NotImplementedException(); }
    }
}

namespace WIN32
{
    /// <summary>
    /// The user32 declarations that UtilitiesAPI calls.
    /// </summary>
    public static class User32
    {
    }
}
