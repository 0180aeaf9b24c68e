/*
 * Stand-in for Windows' user32, which this host lacks. It holds only the functions that
 * FormsLibrary's UtilitiesAPI declares (namespace WIN32, class User32) and does their work on the
 * X server named by DISPLAY: the top-level windows and their titles, the window's process file
 * through _NET_WM_PID (/proc/PID/exe), raise and focus, and a close request (WM_DELETE_WINDOW).
 * A window handle is the X window id. Built by FormsLibrary/FormsLibrary.csproj with gcc and
 * libX11 into libuser32.so, which FormsLibrary.dll.config maps to user32.dll for Mono.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int BOOL;
typedef Window HWND;
typedef BOOL (*WNDENUMPROC)(HWND hwnd, long lParam);

#define GW_OWNER 4
#define GWL_EXSTYLE (-20)
#define WS_EX_TOOLWINDOW 0x00000080
#define WM_CLOSE 0x0010

static Display *dpy = NULL;
static int (*previousHandler)(Display *, XErrorEvent *) = NULL;

/* A window may go away between two calls; errors on this connection are ignored, others go on
   to the handler that was in place. */
static int IgnoreErrors(Display *d, XErrorEvent *e)
{
    if (d == dpy || previousHandler == NULL)
    {
        return 0;
    }
    return previousHandler(d, e);
}

static int Begin(void)
{
    if (dpy == NULL)
    {
        dpy = XOpenDisplay(NULL);
        if (dpy == NULL)
        {
            return 0;
        }
    }
    previousHandler = XSetErrorHandler(IgnoreErrors);
    return 1;
}

static void End(void)
{
    XSync(dpy, False);
    XSetErrorHandler(previousHandler);
}

static Atom GetAtom(const char *name)
{
    return XInternAtom(dpy, name, False);
}

/* Reads a property; the caller frees the result with XFree. */
static unsigned char *GetProperty(Window w, Atom prop, Atom type, unsigned long *count)
{
    Atom actualType;
    int actualFormat;
    unsigned long after;
    unsigned char *data = NULL;
    *count = 0;
    if (XGetWindowProperty(dpy, w, prop, 0, 65536, False, type, &actualType, &actualFormat,
                           count, &after, &data) != Success || actualType == None)
    {
        if (data != NULL)
        {
            XFree(data);
        }
        *count = 0;
        return NULL;
    }
    return data;
}

static int CopyText(const char *text, char *buffer, int max)
{
    int length;
    if (buffer == NULL || max <= 0)
    {
        return 0;
    }
    length = (int)strlen(text);
    if (length > max - 1)
    {
        length = max - 1;
        /* do not cut a UTF-8 character in two */
        while (length > 0 && (((unsigned char)text[length]) & 0xC0) == 0x80)
        {
            length--;
        }
    }
    memcpy(buffer, text, length);
    buffer[length] = '\0';
    return length;
}

/* The windows a task bar would know: the window manager's client list, or without a window
   manager the children of the root window. */
BOOL EnumDesktopWindows(void *hDesktop, WNDENUMPROC lpfn, long lParam)
{
    Window *windows = NULL;
    unsigned long count = 0;
    unsigned long i;
    unsigned char *list;
    if (!Begin())
    {
        return 0;
    }
    list = GetProperty(DefaultRootWindow(dpy), GetAtom("_NET_CLIENT_LIST"), XA_WINDOW, &count);
    if (list != NULL && count > 0)
    {
        windows = (Window *)malloc(count * sizeof(Window));
        for (i = 0; i < count; i++)
        {
            windows[i] = ((unsigned long *)list)[i];
        }
    }
    else
    {
        Window rootReturn, parentReturn, *children = NULL;
        unsigned int n = 0;
        count = 0;
        if (XQueryTree(dpy, DefaultRootWindow(dpy), &rootReturn, &parentReturn, &children, &n) && n > 0)
        {
            count = n;
            windows = (Window *)malloc(count * sizeof(Window));
            memcpy(windows, children, count * sizeof(Window));
        }
        if (children != NULL)
        {
            XFree(children);
        }
    }
    if (list != NULL)
    {
        XFree(list);
    }
    End();
    for (i = 0; i < count; i++)
    {
        if (!lpfn(windows[i], lParam))
        {
            break;
        }
    }
    free(windows);
    return 1;
}

BOOL IsWindowVisible(HWND hWnd)
{
    XWindowAttributes attributes;
    BOOL visible = 0;
    if (!Begin())
    {
        return 0;
    }
    if (XGetWindowAttributes(dpy, hWnd, &attributes))
    {
        visible = attributes.map_state != IsUnmapped;
    }
    End();
    return visible;
}

/* Only GW_OWNER: the window a dialog is transient for. */
HWND GetWindow(HWND hWnd, unsigned int uCmd)
{
    Window owner = 0;
    if (uCmd != GW_OWNER || !Begin())
    {
        return 0;
    }
    if (!XGetTransientForHint(dpy, hWnd, &owner))
    {
        owner = 0;
    }
    End();
    return owner;
}

/* Only GWL_EXSTYLE, and in it only WS_EX_TOOLWINDOW: menus and tips (override-redirect), windows
   that ask to stay off the task bar, and windows whose type is neither normal nor dialog. */
int GetWindowLong(HWND hWnd, int nIndex)
{
    XWindowAttributes attributes;
    unsigned long count, i;
    unsigned char *data;
    int style = 0;
    if (nIndex != GWL_EXSTYLE || !Begin())
    {
        return 0;
    }
    if (XGetWindowAttributes(dpy, hWnd, &attributes) && attributes.override_redirect)
    {
        style |= WS_EX_TOOLWINDOW;
    }
    data = GetProperty(hWnd, GetAtom("_NET_WM_STATE"), XA_ATOM, &count);
    for (i = 0; data != NULL && i < count; i++)
    {
        if (((Atom *)data)[i] == GetAtom("_NET_WM_STATE_SKIP_TASKBAR"))
        {
            style |= WS_EX_TOOLWINDOW;
        }
    }
    if (data != NULL)
    {
        XFree(data);
    }
    data = GetProperty(hWnd, GetAtom("_NET_WM_WINDOW_TYPE"), XA_ATOM, &count);
    if (data != NULL && count > 0)
    {
        Atom type = ((Atom *)data)[0];
        if (type != GetAtom("_NET_WM_WINDOW_TYPE_NORMAL") && type != GetAtom("_NET_WM_WINDOW_TYPE_DIALOG"))
        {
            style |= WS_EX_TOOLWINDOW;
        }
    }
    if (data != NULL)
    {
        XFree(data);
    }
    End();
    return style;
}

/* The title (_NET_WM_NAME, else WM_NAME) in UTF-8; returns its length. */
int GetWindowText(HWND hWnd, char *lpString, int nMaxCount)
{
    unsigned long count;
    unsigned char *data;
    char *name = NULL;
    int length = 0;
    if (!Begin())
    {
        return CopyText("", lpString, nMaxCount);
    }
    data = GetProperty(hWnd, GetAtom("_NET_WM_NAME"), GetAtom("UTF8_STRING"), &count);
    if (data != NULL)
    {
        length = CopyText((char *)data, lpString, nMaxCount);
        XFree(data);
    }
    else if (XFetchName(dpy, hWnd, &name) && name != NULL)
    {
        length = CopyText(name, lpString, nMaxCount);
        XFree(name);
    }
    else
    {
        length = CopyText("", lpString, nMaxCount);
    }
    End();
    return length;
}

/* The executable of the window's process, found through _NET_WM_PID and /proc/PID/exe. */
int GetWindowModuleFileName(HWND hWnd, char *lpszFileName, int cchFileNameMax)
{
    unsigned long count;
    unsigned char *data;
    long pid = 0;
    char link[64];
    char path[4096];
    ssize_t size;
    if (!Begin())
    {
        return CopyText("", lpszFileName, cchFileNameMax);
    }
    data = GetProperty(hWnd, GetAtom("_NET_WM_PID"), XA_CARDINAL, &count);
    if (data != NULL && count > 0)
    {
        pid = (long)((unsigned long *)data)[0];
    }
    if (data != NULL)
    {
        XFree(data);
    }
    End();
    if (pid <= 0)
    {
        return CopyText("", lpszFileName, cchFileNameMax);
    }
    snprintf(link, sizeof(link), "/proc/%ld/exe", pid);
    size = readlink(link, path, sizeof(path) - 1);
    if (size < 0)
    {
        size = 0;
    }
    path[size] = '\0';
    return CopyText(path, lpszFileName, cchFileNameMax);
}

/* Raises the window and gives it the focus (through the window manager when there is one). */
void SwitchToThisWindow(HWND hWnd, BOOL fAltTab)
{
    XEvent event;
    if (!Begin())
    {
        return;
    }
    memset(&event, 0, sizeof(event));
    event.xclient.type = ClientMessage;
    event.xclient.window = hWnd;
    event.xclient.message_type = GetAtom("_NET_ACTIVE_WINDOW");
    event.xclient.format = 32;
    event.xclient.data.l[0] = 2;
    event.xclient.data.l[1] = CurrentTime;
    XSendEvent(dpy, DefaultRootWindow(dpy), False, SubstructureRedirectMask | SubstructureNotifyMask, &event);
    XRaiseWindow(dpy, hWnd);
    XSetInputFocus(dpy, hWnd, RevertToParent, CurrentTime);
    End();
}

/* Only WM_CLOSE, sent as a WM_DELETE_WINDOW request to a window that takes it. */
BOOL PostMessage(HWND hWnd, unsigned int Msg, void *wParam, void *lParam)
{
    Atom *protocols = NULL;
    int count = 0, i;
    BOOL sent = 0;
    Atom deleteWindow;
    if (Msg != WM_CLOSE || !Begin())
    {
        return 0;
    }
    deleteWindow = GetAtom("WM_DELETE_WINDOW");
    if (XGetWMProtocols(dpy, hWnd, &protocols, &count))
    {
        for (i = 0; i < count; i++)
        {
            if (protocols[i] == deleteWindow)
            {
                XEvent event;
                memset(&event, 0, sizeof(event));
                event.xclient.type = ClientMessage;
                event.xclient.window = hWnd;
                event.xclient.message_type = GetAtom("WM_PROTOCOLS");
                event.xclient.format = 32;
                event.xclient.data.l[0] = deleteWindow;
                event.xclient.data.l[1] = CurrentTime;
                sent = XSendEvent(dpy, hWnd, False, NoEventMask, &event) != 0;
            }
        }
        XFree(protocols);
    }
    End();
    return sent;
}
