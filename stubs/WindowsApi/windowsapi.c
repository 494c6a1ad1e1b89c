/*
 * Stands in for the Windows API entry points the programs import (user32.dll, winmm.dll and
 * the Windows CE coredll.dll), which Mono can not reach on Linux. FindWindow looks the title up
 * among the top-level windows of the X display (XQueryTree, XFetchName; Xlib from libx11-dev);
 * the others answer the plainest way for a machine with no sound: no window is brought to the
 * front, a sound or beep is not played, and the memory status is this machine's own.
 * Built by WindowsApi.csproj into the install folder under the names Mono looks for.
 */
#include <stdint.h>
#include <string.h>
#include <sys/sysinfo.h>
#include <X11/Xlib.h>

/* A window that closes while the list is read is passed over. */
static int ignore_error(Display *display, XErrorEvent *error)
{
	return 0;
}

/* user32: FindWindow(class, title) gives the top-level window of that title (its WM_NAME), or 0;
 * the class is not looked at. */
void *FindWindow(const char *classname, const char *windowname)
{
	Display *display;
	Window root, parent, *children = 0, found = 0;
	unsigned int count = 0, i;
	char *name;
	XErrorHandler previous;

	if (windowname == 0 || (display = XOpenDisplay(0)) == 0)
		return 0;
	previous = XSetErrorHandler(ignore_error);
	if (XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &count))
	{
		for (i = 0; i < count && found == 0; i++)
		{
			if (XFetchName(display, children[i], &name) && name != 0)
			{
				if (strcmp(name, windowname) == 0)
					found = children[i];
				XFree(name);
			}
		}
		if (children != 0)
			XFree(children);
	}
	XSync(display, False);
	XSetErrorHandler(previous);
	XCloseDisplay(display);
	return (void *)found;
}

/* user32: ShowWindow(hwnd, cmd) returns whether the window was visible before: there is none. */
int ShowWindow(void *hwnd, int cmdshow)
{
	return 0;
}

/* user32: SetForegroundWindow(hwnd) brings no window to the front. */
int SetForegroundWindow(void *hwnd)
{
	return 0;
}

/* user32: MessageBeep(type) plays nothing and says so. */
int MessageBeep(uint32_t type)
{
	return 0;
}

/* winmm: PlaySound(sound, module, flags) plays nothing and says so. */
int PlaySound(const char *sound, void *module, uint32_t flags)
{
	return 0;
}

/* coredll: GetForegroundWindow() knows no foreground window. */
void *GetForegroundWindow(void)
{
	return 0;
}

/* coredll: MEMORYSTATUS, eight 32-bit fields. */
typedef struct
{
	uint32_t dwLength;
	uint32_t dwMemoryLoad;
	uint32_t dwTotalPhys;
	uint32_t dwAvailPhys;
	uint32_t dwTotalPageFile;
	uint32_t dwAvailPageFile;
	uint32_t dwTotalVirtual;
	uint32_t dwAvailVirtual;
} MEMORYSTATUS;

static uint32_t clamp(unsigned long long bytes)
{
	return bytes > 0xFFFFFFFFull ? 0xFFFFFFFFu : (uint32_t)bytes;
}

/* coredll: GlobalMemoryStatus(ref status) fills in this machine's memory, in bytes. */
void GlobalMemoryStatus(MEMORYSTATUS *status)
{
	struct sysinfo si;
	unsigned long long total, avail;

	if (status == 0 || sysinfo(&si) != 0)
		return;
	total = (unsigned long long)si.totalram * si.mem_unit;
	avail = (unsigned long long)si.freeram * si.mem_unit;
	status->dwMemoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
	status->dwTotalPhys = clamp(total);
	status->dwAvailPhys = clamp(avail);
	status->dwTotalPageFile = clamp((unsigned long long)si.totalswap * si.mem_unit);
	status->dwAvailPageFile = clamp((unsigned long long)si.freeswap * si.mem_unit);
	status->dwTotalVirtual = clamp(total);
	status->dwAvailVirtual = clamp(avail);
}
