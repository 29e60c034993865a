/*
 * A stand-in for the five functions of Windows' user32.dll that the saver imports, over Xlib.
 * Mono resolves DllImport("user32.dll") to libuser32.so beside the program. Under Mono's
 * WinForms a control's handle is the X11 window of its client area, whose parent is the whole
 * window, frame included: the window that these functions mean, as on Windows.
 */
#include <pthread.h>
#include <X11/Xlib.h>

#define SWP_SHOWWINDOW 0x40

static Display *display;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static XErrorHandler previousHandler;

/* A window that is gone makes the call fail, as on Windows, instead of ending the process. */
static int ignoreError(Display *errorDisplay, XErrorEvent *error) {
	return 0;
}

static Window wholeWindow(Window handle) {
	Window root, parent = 0, *children = NULL;
	unsigned int count;
	if (XQueryTree(display, handle, &root, &parent, &children, &count) && children != NULL) {
		XFree(children);
	}
	return parent;
}

static int begin(void) {
	pthread_mutex_lock(&lock);
	if (display == NULL) {
		display = XOpenDisplay(NULL);
	}
	previousHandler = XSetErrorHandler(ignoreError);
	return display != NULL;
}

static void end(void) {
	if (display != NULL) {
		XSync(display, False);
	}
	XSetErrorHandler(previousHandler);
	pthread_mutex_unlock(&lock);
}

/* Fills left, top, right, bottom on the screen. */
long GetWindowRect(Window window, int *rectangle) {
	XWindowAttributes attributes;
	Window child;
	int x, y;
	long done = begin() && (window = wholeWindow(window)) && XGetWindowAttributes(display, window, &attributes)
		&& XTranslateCoordinates(display, window, DefaultRootWindow(display), 0, 0, &x, &y, &child);
	if (done) {
		rectangle[0] = x;
		rectangle[1] = y;
		rectangle[2] = x + attributes.width;
		rectangle[3] = y + attributes.height;
	}
	end();
	return done;
}

/* Puts the child into the parent's client area; returns the former parent. */
Window SetParent(Window child, Window parent) {
	Window former = 0;
	if (begin() && (child = wholeWindow(child))) {
		former = wholeWindow(child);
		XReparentWindow(display, child, parent, 0, 0);
	}
	end();
	return former;
}

/* X has no window styles. */
int SetWindowLong(Window window, int index, int newValue) {
	return 0;
}

int SetWindowPos(Window window, Window insertAfter, int x, int y, int width, int height, int flags) {
	if (begin() && (window = wholeWindow(window))) {
		XMoveResizeWindow(display, window, x, y, width, height);
		if (flags & SWP_SHOWWINDOW) {
			XMapWindow(display, window);
		}
	}
	end();
	return display != NULL;
}

/* X calls a window viewable while it and all its ancestors are mapped. */
int IsWindowVisible(Window window) {
	XWindowAttributes attributes;
	int visible = begin() && (window = wholeWindow(window)) && XGetWindowAttributes(display, window, &attributes)
		&& attributes.map_state == IsViewable;
	end();
	return visible;
}
