using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace FormsLibrary
{
    public delegate bool SDMCallBack(int hwnd, int lParam);

    /// <summary>
    /// Window and icon calls of the host system.
    /// </summary>
    public static class UtilitiesAPI
    {
        /// <summary>
        /// Calls back once for each top-level window until the callback returns false.
        /// </summary>
        public static bool EnumDesktopWindows(IntPtr hDesktop, SDMCallBack callback, int lParam)
        {
            return WIN32.User32.EnumDesktopWindows(hDesktop, callback, (IntPtr)lParam);
        }
        public static void SwitchToThisWindow(IntPtr hWnd, bool altTab)
        {
            WIN32.User32.SwitchToThisWindow(hWnd, altTab);
        }
        /// <summary>
        /// Asks the window to close, as its close button would; the window may still refuse.
        /// </summary>
        public static void CloseWindowByHandle(IntPtr hWnd)
        {
            WIN32.User32.PostMessage(hWnd, WIN32.User32.WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// A visible window with no owner that is not a tool window, as the task bar shows them.
        /// </summary>
        public static bool IsTaskbarWindow(int hwnd)
        {
            IntPtr hWnd = (IntPtr)hwnd;
            if (!WIN32.User32.IsWindowVisible(hWnd))
            {
                return false;
            }
            if (WIN32.User32.GetWindow(hWnd, WIN32.User32.GW_OWNER) != IntPtr.Zero)
            {
                return false;
            }
            return (WIN32.User32.GetWindowLong(hWnd, WIN32.User32.GWL_EXSTYLE) & WIN32.User32.WS_EX_TOOLWINDOW) == 0;
        }
        public static int GetWindowModuleFileName(int hwnd, StringBuilder sb, int max)
        {
            return WIN32.User32.GetWindowModuleFileName((IntPtr)hwnd, sb, max);
        }
        public static int GetWindowText(int hwnd, StringBuilder sb, int max)
        {
            return WIN32.User32.GetWindowText((IntPtr)hwnd, sb, max);
        }
        /// <summary>
        /// Takes away the window's control box, and with it the close button.
        /// </summary>
        public static void RemoveCloseButton(Form form)
        {
            form.ControlBox = false;
        }
        /// <summary>
        /// The icon the system shows for the file, 16 x 16; null when there is none.
        /// </summary>
        public static Icon GetIconByFile(string fileFullName)
        {
            try
            {
                return new Icon(Icon.ExtractAssociatedIcon(fileFullName), 16, 16);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// The icon the system shows for the file, 32 x 32; null when there is none.
        /// </summary>
        public static Icon GetLargeIconByFile(string fileFullName)
        {
            try
            {
                return Icon.ExtractAssociatedIcon(fileFullName);
            }
            catch
            {
                return null;
            }
        }
    }
}

namespace WIN32
{
    /// <summary>
    /// The user32 declarations that UtilitiesAPI calls.
    /// </summary>
    public static class User32
    {
        public const int GW_OWNER = 4;
        public const int GWL_EXSTYLE = -20;
        public const int WS_EX_TOOLWINDOW = 0x00000080;
        public const int WM_CLOSE = 0x0010;

        [DllImport("user32.dll")]
        public static extern bool EnumDesktopWindows(IntPtr hDesktop, FormsLibrary.SDMCallBack lpfn, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);
        [DllImport("user32.dll")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowModuleFileName(IntPtr hWnd, StringBuilder lpszFileName, int cchFileNameMax);
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);
        [DllImport("user32.dll")]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
    }
}
