/* Stand-in for Windows' user32.dll, which this machine lacks: the three functions Program.cs
   calls, over Xlib. Built as libuser32.so beside DoELauncher.exe, where Mono looks for it. */
#include <X11/Xlib.h>
#include <stdint.h>
#include <string.h>

static int ignore(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

int SetProcessDPIAware(void) { return 1; }

/* Depth-first walk from w for a window whose WM_NAME equals title. */
static Window find(Display *d, Window w, const char *title)
{
    char *name = NULL;
    Window root, parent, *kids = NULL, hit = 0;
    unsigned int n = 0, i;
    if (XFetchName(d, w, &name) && name) {
        int same = strcmp(name, title) == 0;
        XFree(name);
        if (same) return w;
    }
    if (XQueryTree(d, w, &root, &parent, &kids, &n)) {
        for (i = 0; i < n && !hit; i++) hit = find(d, kids[i], title);
        if (kids) XFree(kids);
    }
    return hit;
}

void *FindWindow(const char *cls, const char *title)
{
    Display *d = XOpenDisplay(NULL);
    Window w = 0;
    (void)cls;
    if (!d) return 0;
    if (title) {
        /* A window may vanish during the walk; its errors are ignored, not fatal. */
        XErrorHandler old = XSetErrorHandler(ignore);
        w = find(d, DefaultRootWindow(d), title);
        XSync(d, False);
        XSetErrorHandler(old);
    }
    XCloseDisplay(d);
    return (void *)(uintptr_t)w;
}

int SetForegroundWindow(void *h)
{
    Display *d = XOpenDisplay(NULL);
    XErrorHandler old;
    if (!d) return 0;
    old = XSetErrorHandler(ignore);
    XRaiseWindow(d, (Window)(uintptr_t)h);
    XSetInputFocus(d, (Window)(uintptr_t)h, RevertToParent, CurrentTime);
    XSync(d, False);
    XSetErrorHandler(old);
    XCloseDisplay(d);
    return 1;
}
